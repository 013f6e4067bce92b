/*
 * One-button popup with an optional one-shot callback.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIInfoPopup{
	public GameObject mainRoot;
	public Text infoText;
	public Button infoButton;
	public Text infoButtonCaption;

	UnityEngine.Events.UnityAction callback;

	public void Init (){
		// Listeners run in the order they were added, so the popup is hidden before the callback
		// runs.
		infoButton.onClick.AddListener(ClosePromt);
		infoButton.onClick.AddListener(ExecuteCallback);
	}

	public void Promtout (string _infoText, string _buttonCaption, System.Action _callback = null) {
		infoText.text = _infoText;
		infoButtonCaption.text = _buttonCaption;

		// The previous callback is cleared first, so a popup shown without a callback never runs
		// an older one.
		callback = null;
		if(_callback != null) callback = () => _callback();		// delegate pemanggilan _callback di dalam delegate callback

		mainRoot.SetActive(true);
	}

	void ClosePromt (){
		mainRoot.SetActive(false);
	}

	void ExecuteCallback (){
		if (callback != null) {
			callback();
			// Cleared after it runs, so each Promtout callback runs at most once.
			callback = null;
		}
	}
}
