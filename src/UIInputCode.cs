/*
 * Serializable holder for the code input field and its two buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIInputCode{

	public GameObject root;
	public InputField inputField;
	public Button validateButton;
	public Button okButton;


}
