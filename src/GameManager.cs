/*
 * Each Awake points Instance at the newest copy and keeps that object alive across scene loads.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public bool isBackFromARScene;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
