/*
 * Drives a serial key prompt built on UIInputCode's root, input field and two buttons.
 * PromtInputSerial clears the input and shows only the validate button. Pressing it hides that
 * button and sends the upper-cased text through UIEvents.InputSerial. ValidatedSerial then shows
 * the OK button on success or brings validate back on failure.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UIPromtSerialKey : UIInputCode, IUIView
{
	public GameObject mainRoot {
		get {
			return root;
		}
	}

	public void Init (UnityAction _okFunction)
	{
		// Each Init call adds the listeners again, so calling it twice runs each handler twice per
		// click.
		validateButton.onClick.AddListener (ValidateButton);
		okButton.onClick.AddListener (_okFunction);
	}

	public void PromtInputSerial ()
	{
		inputField.text = string.Empty;
		validateButton.gameObject.SetActive (true);
		okButton.gameObject.SetActive (false);
	}

	public void ValidatedSerial (bool _isValid)
	{
		Debug.Log ("<color=" + (_isValid ? "green" : "red") + ">Serial validated : " + _isValid + "</color>");
		validateButton.gameObject.SetActive (!_isValid);
		okButton.gameObject.SetActive (_isValid);
	}

	void ValidateButton ()
	{
		validateButton.gameObject.SetActive (false);
		UIEvents.InputSerial (inputField.text.ToUpper ());
	}
}
