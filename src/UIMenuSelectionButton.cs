/*
 * Menu button for one dataset. It labels its state and, when clicked, records the selection and
 * asks for a serial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class UIMenuSelectionButton : Button{
	string fileName;
	string ID;
	int number;
	int cotcSerialID;
	int version;

	[SerializeField]
	public Text buttonLabel;

	[SerializeField]
	public Text updateLabel;

	public void Init (int _number, KM_DATASET_MODEL _newData, KM_DATASET_MODEL _oldData = null) {
		buttonLabel.text = _newData.name;
		// A missing earlier download or version 0 shows DOWNLOAD. Old 2 against new 3 shows
		// UPDATE. An equal or higher old version shows PLAY.
		if(_oldData == null || _oldData.version == 0){
				Debug.LogError("unduh baru");
				updateLabel.text = "(DOWNLOAD)";
		}else if(_oldData.version < _newData.version){
				Debug.LogError("perbaharui");
				updateLabel.text = "(UPDATE)";
		}else{
				Debug.LogError("mainkan");
				updateLabel.text = "(PLAY)";
		}
		onClick.AddListener(OnInteract);
		number = _number;
		fileName = _newData.filename;
		ID = _newData.id;
		version = _newData.version;
		cotcSerialID = _newData.cotcdatabaseid;
		Debug.Log("FILENAME : " + fileName);
	}

	void OnInteract () {
		Debug.Log("Interact");
		DataEvents.SetSelectedParams(number, fileName, version, ID);
		UIEvents.PromtSerial(true);
		// The environment ID is stored here and read later by UIManager.ValidateSerial when the
		// serial is entered.
		DataManager.Instance.currentSelectedCOTCKeys.enviID = cotcSerialID;
	}
}
