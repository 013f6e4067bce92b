/*
 * Enabling this object reports a detected target to TrackableEvents and GameEvent; disabling it
 * reports a lost target to TrackableEvents only.
 */
using UnityEngine;

public class CustomVuforiaTrackableEvent : MonoBehaviour
{
	void OnEnable ()
	{
		TrackableEvents.OnTargetDetected ();
		GameEvent.OnTargetDetected ();
	}

	void OnDisable ()
	{
		TrackableEvents.OnTargetLost ();
	}
}
