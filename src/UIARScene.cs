/*
 * Wraps the AR scene's UI root as mainRoot for IUIView and wires its back-to-menu button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIARScene : IUIView {
    public GameObject UIRoot;
    public Button backToMenu;
    
    public GameObject mainRoot {
        get{
            return UIRoot;
        }
    }

    public void Init (UnityEngine.Events.UnityAction _backToMenuFunction){
        backToMenu.onClick.AddListener(_backToMenuFunction);
    }

}
