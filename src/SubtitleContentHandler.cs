/*
 * Plays a timed subtitle sequence for one set and subtitle id. It starts when the object is
 * enabled, restarts on replay or language change, and stops when the object is disabled. Each
 * start publishes the subtitle data to TrackableEvents, writes the lines into the trackable UI's
 * subtitle text, and announces line indices so Arabic sprites can follow.
 */
using System.Collections;
using UnityEngine;
using FlowV1;

public class SubtitleContentHandler : MonoBehaviour
{
	public string setId = "";
	public string subtitleId = "";

	public void Init (string _setId, string _subtitleId)
	{
		setId = _setId;
		subtitleId = _subtitleId;
	}

	void OnEnable ()
	{
		TrackableEvents.OnReplayE += ShowSubtitle;
		TrackableEvents.ChangeLanguageE += ShowSubtitle;
		ShowSubtitle ();
	}

	void OnDisable ()
	{
		TrackableEvents.OnReplayE -= ShowSubtitle;
		TrackableEvents.ChangeLanguageE -= ShowSubtitle;
		StopAllCoroutines ();
	}

	void ShowSubtitle ()
	{
		FeatureDatabase _data = DataManager.Instance.subtitleContentFetcher.GetSubtitleData (setId, subtitleId);
		// With no data, nothing changes, and any sequence already running keeps going.
		if (_data == null)
			return;

		TrackableEvents.SetFeatureDatabase (_data);
		// Stopping first keeps two sequences from writing the same subtitle text.
		StopAllCoroutines ();
		StartCoroutine (SubtitleCoroutine (_data));
	}

	IEnumerator SubtitleCoroutine (FeatureDatabase _data)
	{
		// The language is read once per run; a language change restarts the run through
		// ChangeLanguageE.
		bool _isEnglish = TrackableEvents.IsEnglish ();
		string[] _lines = _isEnglish ? _data.subtitleEnglish : _data.subtitleIndonesia;
		float[] _times = _isEnglish ? _data.triggerTimeEnglish : _data.triggerTimeIndonesia;
		ImageTargetSceneUIManager _uiManager = FindObjectOfType<ImageTargetSceneUIManager> ();

		float _elapsed = 0;
		// The loop ends at the shorter of the two arrays.
		for (int i = 0; i < _lines.Length && i < _times.Length; i++) {
			// Trigger times count from the start of the run, so only the difference is waited:
			// times 1.0, 2.5 and 4.0 give waits of 1.0, 1.5 and 1.5.
			yield return new WaitForSeconds (_times [i] - _elapsed);
			_elapsed = _times [i];

			if (_uiManager != null)
				_uiManager.trackableUI.subtitle.text = _lines [i];
			if (_data.isUseArab)
				TrackableEvents.OnAssignSprite (i);
		}
	}
}
