/*
 * Gives one scene-switch button its click action and icon. Awake fills both fields from the same
 * GameObject, so Init must run after Awake. Each Init call adds another listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlowV1{

    [RequireComponent (typeof (Button))]
    [RequireComponent (typeof (Image))]
    public class UISwitchSceneButton : MonoBehaviour{
        public Button switchButton;
        public Image icon;

        private void Awake (){
            switchButton = GetComponent<Button>();
            icon = GetComponent<Image>();    
        }

        public void Init (System.Action<KM_DATASET_MODEL> _switchSceneFunc, KM_DATASET_MODEL _dataSet, Sprite _iconSprite){
            switchButton.onClick.AddListener(()=>{
                _switchSceneFunc(_dataSet);
            });
            icon.sprite = _iconSprite;
        }
    }
}
