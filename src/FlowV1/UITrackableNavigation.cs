/*
 * Sets up the navigation panel when the observable returned by Init is subscribed. The burger
 * menu, back button and about-us close button are wired first. The main switch button shows the
 * icon of the currently selected dataset. A button is then spawned for every other dataset whose
 * asset bundle is already cached. The Facebook share part is set up last, and then a single true
 * is emitted and the observable completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace FlowV1{

[System.Serializable]
public class UITrackableNavigation : IUIView {
    public GameObject mainRoot_;
    public Button backButton;
    public Button switchSceneButton;
    public Button aboutUsCloseButton;
    public GameObject switchSceneButtonPrefab;
    public GameObject aboutUsWindow;
    public Transform switchSceneButtonRoot;
    public UIBurgerMenu burgerMenu;
    public UI_Facebook FBShare;

    public GameObject mainRoot {
        get{
            return mainRoot_;
        }
    }

    void CloseButton()
    {
        aboutUsWindow.SetActive(false);
    }

    public IObservable<bool> Init(UnityEngine.Events.UnityAction _backFunction, List<KM_DATASET_MODEL> _dataSets, System.Action<KM_DATASET_MODEL> _switchSceneFunction){
        return Observable.Create<bool>(_observer =>{
           
           // The burger menu's own observable is subscribed here only to make it run; its result
           // is ignored.
           burgerMenu.Init().Subscribe(); 
            backButton.onClick.AddListener(_backFunction);
            aboutUsCloseButton.onClick.AddListener(()=>CloseButton());

            switchSceneButton.image.sprite = DataManager.Instance.KMDatasetFetcher.GetCardlistIcon(DataManager.Instance.selectDataContainer.id);

            for(int id=0;id<_dataSets.Count;id++){
                // Skips the active dataset and any dataset whose exact version is not in the
                // cache. For example, version 3 cached while the list says 4 gives no button.
                if(_dataSets[id].id != DataManager.Instance.selectDataContainer.id)
                    if(Caching.IsVersionCached(GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + _dataSets[id].filename, _dataSets[id].version)){
                        GameObject _obj = MonoBehaviour.Instantiate(switchSceneButtonPrefab, switchSceneButtonRoot);
                        _obj.GetComponent<UISwitchSceneButton>().Init(_switchSceneFunction, _dataSets[id], DataManager.Instance.KMDatasetFetcher.GetCardlistIcon(_dataSets[id].id));
                        // Resets the scale after parenting so the parent's scale does not change
                        // the spawned button's size.
                        _obj.transform.localScale = Vector3.one;
                    }
            }

            FBShare.Init();

             _observer.OnNext(true);
            _observer.OnCompleted();
            return Disposable.Empty;
        });
    }
  }
}
