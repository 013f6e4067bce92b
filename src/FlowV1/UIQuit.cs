/*
 * Holds the quit prompt's yes and no buttons. InitManager adds the given listeners when subscribed
 * and then emits one true, while MainMenuUIManager shows and hides mainRoot itself.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FlowV1
{
	[Serializable]
	public class UIQuit
	{
		public GameObject mainRoot;
		public Button yesButton;
		public Button noButton;

		public IObservable<bool> InitManager(UnityAction _quitFunction, UnityAction _cancelFunction)
        {
            return Observable.Create<bool>(_observer => 
            {
                yesButton.onClick.AddListener(_quitFunction);
                noButton.onClick.AddListener(_cancelFunction);

                _observer.OnNext(true);
                _observer.OnCompleted();
                return Disposable.Empty;
            });
		}
	}
}
