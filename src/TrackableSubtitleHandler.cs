/*
 * Sets the sprite of the required Image to the Arabic subtitle picture whose index TrackableEvents
 * announces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Image))]
public class TrackableSubtitleHandler : MonoBehaviour
{
	public List<Sprite> arabSprites = new List<Sprite> ();

	public void Init (List<Sprite> _arabSprites)
	{
		arabSprites = _arabSprites;
	}

	void OnEnable ()
	{
		TrackableEvents.OnAssignSpriteE += AssignSprite;
	}

	void OnDisable ()
	{
		TrackableEvents.OnAssignSpriteE -= AssignSprite;
	}

	void AssignSprite (int _index)
	{
		// Indices outside the list are ignored, leaving the previous sprite on screen.
		if (_index >= 0 && _index < arabSprites.Count)
			GetComponent<Image> ().sprite = arabSprites [_index];
	}
}
