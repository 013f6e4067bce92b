/*
 * Shows a message in a text field with an optional OK button. Init must run first to wire the
 * button. Each Promt call replaces the text and shows the button only when a callback is supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Flow1
{
	[System.Serializable]
	public class UIInfo
	{
		public GameObject mainRoot;
		public Text infoText;
		public Button okButton;

		UnityAction okFunction;

		public void Init()
		{
			okButton.onClick.AddListener(OkButtonFunction);
		}

		/// <summary>
		/// A call with only the text binds to this overload rather than the defaulted one below, so
		/// the button is hidden.
		/// </summary>
		public void Promt(string _info)
		{
			infoText.text = _info;
			okButton.gameObject.SetActive(false);
		}
		public void Promt(string _info, UnityAction _OkFunction = null)
		{
			infoText.text = _info;

			if(_OkFunction != null)
			{
				okFunction = _OkFunction;
				okButton.gameObject.SetActive(true);
			}
			else
			{
				okButton.gameObject.SetActive(false);
			}
		}

		void OkButtonFunction()
		{
			if(okFunction != null)
				okFunction();
		}
	}
}
