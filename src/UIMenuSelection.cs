/*
 * Fills the menu list with one button per new dataset. It pairs each new dataset with the earlier
 * download that has the same id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIMenuSelection : IUIView {
    public GameObject menuSelection;
    public GameObject menuRoot;
    public GameObject buttonPrefab;
    public GameObject mainRoot {
        get{
            return menuSelection;
        }
    }
	public void Init (List<KM_DATASET_MODEL> _newData, Dictionary<string, KM_DATASET_MODEL> _oldData) {
		for (int i = 0; i < _newData.Count; i ++) {
			GameObject _button = MonoBehaviour.Instantiate(buttonPrefab, menuRoot.transform);	// spawn objek
			KM_DATASET_MODEL _old;																// mengosongkan objek lama

			// A null dictionary or an id not found there counts as never downloaded.
			if(_oldData == null || !_oldData.ContainsKey(_newData[i].id))						// tidak diperbaharui			
				_old = null;
			else
				_old = _oldData[_newData[i].id];												// di upgrade
			// The index is passed on and later sent as the selection number.
			_button.GetComponent<UIMenuSelectionButton>().Init(i, _newData[i], _old);
		
			_button.transform.localScale = Vector3.one;											// scale objek baru
		}
	}
}
