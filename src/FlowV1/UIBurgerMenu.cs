/*
 * Builds a burger menu from DataManager's button models and toggles its panel with a DOTween scale
 * animation. Init must be subscribed to before the burger button works, and each subscription adds
 * another listener and another set of buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UniRx;

namespace FlowV1
{
    [System.Serializable]
    public class UIBurgerMenu
    {
        public GameObject menuPanelRoot;
        public Button burgerButton;
        public GameObject menuPanel;
        public GameObject menuButtonPrefab;

        public float initScale;
        public float endScale;
        public float duration;

        private List<BurgerMenuButtonModel> buttonModels = new List<BurgerMenuButtonModel>();

        public IObservable<bool> Init()
        {
            return Observable.Create<bool>(observer =>
            {
                buttonModels = DataManager.Instance.burgerButtonModels;

                burgerButton.onClick.AddListener(OnShow);

                for (int i = 0; i < buttonModels.Count; i++)
                {
                    var temp = GameObject.Instantiate(menuButtonPrefab, menuPanel.transform);
                    temp.GetComponent<BurgerMenuButton>().Init(buttonModels[i]);
                    // Resets the scale after parenting so each button sits at scale one, whatever
                    // local scale the prefab carries.
                    temp.transform.localScale = Vector3.one;
                }

                observer.OnNext(true);
                observer.OnCompleted();

                return Disposable.Empty;
            });
        }

        public void OnShow()
        {
            if (menuPanel.activeSelf)
                Disable();
            else
                Enable();
        }

        /// <summary>
        /// The panel is activated when the tween starts so the growth is visible. Disable
        /// deactivates it only on completion so the shrink is visible too, and OnShow reads
        /// activeSelf to pick the direction.
        /// </summary>
        void Enable()
        {
            menuPanel.transform.DOScale(endScale, duration).OnPlay(()=> { menuPanel.SetActive(true); }); 
        }
        void Disable()
        {
            menuPanel.transform.DOScale(initScale, duration).OnComplete(() => { menuPanel.SetActive(false); });
        }
    }

    [System.Serializable]
    public class BurgerMenuButtonModel
    {
        public Sprite icon;
        public string name;
        public UnityEvent function;
    }
}
