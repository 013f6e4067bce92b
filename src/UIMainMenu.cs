/*
 * Main menu panel exposed as an IUIView. Init wires the start and order buttons and skips any
 * action that is null.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIMainMenu : IUIView {
	public GameObject mainMenuPanel;
	public Button startButton;
	public Button orderButton;

	public GameObject mainRoot {
		get{
			return mainMenuPanel;
		}
	}
	public void Init (UnityEngine.Events.UnityAction _startFunction = null, UnityEngine.Events.UnityAction _orderFunction = null) {
		if(_startFunction != null) startButton.onClick.AddListener(_startFunction);
		if(_orderFunction != null) orderButton.onClick.AddListener(_orderFunction);
	}
}
