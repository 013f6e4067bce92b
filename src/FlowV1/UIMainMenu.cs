/*
 * Wires the main menu's start and order buttons to the callbacks passed to Init, and its close
 * button to hide the about-us panel that MainMenuUIManager.AboutUs opens. Init emits one true and
 * completes once the listeners are added.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FlowV1
{
	[Serializable]
	public class UIMainMenu : IUIView
    {
        public GameObject root;
        public GameObject aboutUs;
        public Button startButton;
        public Button orderButton;
        public Button closeButton;

        public GameObject mainRoot { get { return root; } }


        public IObservable<bool> Init(Action _startButtonFunc, Action _orderButtonFunc)
        {
            return Observable.Create<bool>(observer =>
            {
                startButton.onClick.AddListener(() => { _startButtonFunc(); });
                orderButton.onClick.AddListener(() => { _orderButtonFunc(); });
                closeButton.onClick.AddListener(() => { CloseAboutUs(); });

                observer.OnNext(true);
                observer.OnCompleted();
                return Disposable.Empty;
            });
        }

        void CloseAboutUs()
        {
            aboutUs.SetActive(false);
        }
    }
}
