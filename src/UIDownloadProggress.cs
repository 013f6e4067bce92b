/*
 * Shows or hides the download overlay. The progress value is truncated to a whole percent, so 42.9
 * is shown as "42%".
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIDownloadProggress {
    public GameObject root;
    public Text proggressText;
    
    public void ShowLoading (float _proggress){
        root.SetActive(true);
        proggressText.text = (int)_proggress + "%";
    }

    public void DisposeLoading (){
        root.SetActive(false);
    }
}
