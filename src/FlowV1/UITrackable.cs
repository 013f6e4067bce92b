/*
 * Panel of AR-tracking controls whose Init returns a cold observable. Nothing is wired until the
 * observable is subscribed. Each subscription adds the replay and language listeners, emits true
 * once and then completes, so subscribing twice makes each button fire its action twice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace FlowV1 {

    [System.Serializable]
    public class UITrackable : IUIView {
        public GameObject  mainRoot_;
        public Button replayButton;
        public Button languageButton;
        public Text subtitle;
        
        public GameObject mainRoot {
            get{
                return mainRoot_;
            }
        }

        public IObservable<bool> Init(UnityEngine.Events.UnityAction _replayFunction, UnityEngine.Events.UnityAction _changeLanguageFunction){
            return Observable.Create<bool>(_observer =>{
                replayButton.onClick.AddListener(_replayFunction);
                languageButton.onClick.AddListener(_changeLanguageFunction);
                _observer.OnNext(true);
                _observer.OnCompleted();
                return Disposable.Empty;
            });
        }
    }
}
