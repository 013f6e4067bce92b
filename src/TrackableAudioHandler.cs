/*
 * Plays the English or Indonesian clip from its start on target detection, replay and language
 * change. The clip is chosen from TrackableEvents at each play, and playback stops when the object
 * is disabled.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class TrackableAudioHandler : MonoBehaviour
{
	public AudioClip engClip;
	public AudioClip indClip;
	AudioSource audioSource;

	public void Init (AudioClip _engClip, AudioClip _indClip)
	{
		engClip = _engClip;
		indClip = _indClip;
	}

	void OnEnable ()
	{
		// The AudioSource is fetched here, and OnDisable relies on it to stop playback.
		audioSource = GetComponent<AudioSource> ();
		TrackableEvents.OnTargetDetectedE += PlayAudio;
		TrackableEvents.OnReplayE += PlayAudio;
		TrackableEvents.ChangeLanguageE += PlayAudio;
	}

	void OnDisable ()
	{
		audioSource.Stop ();
		TrackableEvents.OnTargetDetectedE -= PlayAudio;
		TrackableEvents.OnReplayE -= PlayAudio;
		TrackableEvents.ChangeLanguageE -= PlayAudio;
	}

	void PlayAudio ()
	{
		audioSource.clip = TrackableEvents.IsEnglish () ? engClip : indClip;
		audioSource.Play ();
	}
}
