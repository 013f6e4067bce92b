/*
 * Drives the main-menu scene: it initialises every view in one chain, then switches views by
 * hiding the listed ones and activating a target. Choosing a card stores it in DataManager. From
 * the loaded, cached and in-progress bundle state, the serial view then goes straight to the AR
 * scene, starts a download or loads from cache. Serial checks go through CotcEvents, and a passing
 * check saves the card id with its serial. Escape steps back through the views to a quit prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UniRx;

namespace FlowV1
{
    public class MainMenuUIManager : MonoBehaviour
    {
        /// <summary>
        /// Back-navigation order for OnBackButton; the serial view is left out of this list.
        /// </summary>
        private List<IUIView> views;

        public UIMainMenu mainMenu;
        public UIBurgerMenu burgerMenu;
        public UISelectCardList cardListMenu;
        public UIInputSerial inputSerialView;
        public UIQuit quitPromt;

        int currentActiveView;

        /// <summary>
        /// Handlers are removed again in OnDisable so a disabled or destroyed manager no longer
        /// receives the static events.
        /// </summary>
        private void OnEnable()
        {
            UIEvents.AboutUsE += AboutUs;
            UIEvents.ContactUsE += ContactUs;
            UIEvents.DisclaimerE += Disclaimer;
            UIEvents.ToStoreE += ToStore;
        }
        private void OnDisable()
        {
            UIEvents.AboutUsE -= AboutUs;
            UIEvents.ContactUsE -= ContactUs;
            UIEvents.DisclaimerE -= Disclaimer;
            UIEvents.ToStoreE -= ToStore;
        }

        private void Awake()
        {
            quitPromt.mainRoot.SetActive(false);

            views = new List<IUIView>() { mainMenu, cardListMenu };

            // Each Init returns a cold observable, so nothing is wired until the final Subscribe.
            // SelectMany then runs them in this order, and because each emits one true and
            // completes, the main menu is shown once, after every view is ready.
            mainMenu.Init(StartButtonFunction, OrderButtonFunction)
                .SelectMany(_result => cardListMenu.Init(
                    DataManager.Instance.KMDatasetFetcher.new_KM_DATASET_MODELs,
                    DataManager.Instance.KMDatasetFetcher.local_KM_DATASET_MODEL,
                    SelectCardButtonFunction), (mainMenuReady, cardListReady) => new { mainMenuReady, cardListReady })
                .SelectMany(a => inputSerialView.Init(
                        ToARSceneFunction,
                        ValidateSerialFunction,
                        () => { ShowView(cardListMenu); },
                        () => { BuyCardFunction(); }
                    ), (a, inputSerialReady) => new {a, inputSerialReady})
                .SelectMany(a => quitPromt.InitManager(QuitYesFunction, QuitCancelFunction), (a, quitReady) => new { a, quitReady })
                .SelectMany(a => burgerMenu.Init(), (a, burgerReady) => { return a.a.a.mainMenuReady; })
                .Subscribe(_result => ShowView(mainMenu));
        }

        private void DisposeAllView()
        {
            for(int i = 0; i < views.Count; i++)
            {
                views[i].mainRoot.SetActive(false);
            }
        }
        /// <summary>
        /// Views outside the list, such as the serial view, stay as they are during DisposeAllView.
        /// </summary>
        private void ShowView(IUIView _targetView)
        {
            DisposeAllView();
            _targetView.mainRoot.SetActive(true);
        }
        
        private void StartButtonFunction()
        {
            ShowView(cardListMenu);
        }
        private void OrderButtonFunction()
        {
            Application.OpenURL("https://www.tokopedia.com/examplestore");
        }
        /// <summary>
        /// The selection is stored first because the serial view reads it. A bundle already in the
        /// asset dictionary goes straight to the AR scene, and an uncached version downloads. A
        /// cached version whose progress entry is below 999 also takes the download path. A cached
        /// version with no entry, or one at 999 or more, loads from cache.
        /// </summary>
        private void SelectCardButtonFunction(KM_DATASET_MODEL _data)
        {
            DataManager.Instance.selectDataContainer = _data;
            Debug.Log("<color=green>" + DataManager.Instance.selectDataContainer.id + "</color>");
            ShowView(inputSerialView);
            if(DataManager.Instance.assetBundleFetcher.assetDictionary.ContainsKey(_data.id))
                inputSerialView.ToArScene();
            else
            {
                if(!Caching.IsVersionCached(GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + _data.filename, _data.version))
                    inputSerialView.DownloadPromt();
                else
                {
                    if (DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress.ContainsKey(_data.id))
                    {
                        if (DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_data.id] < 999f)
                            inputSerialView.DownloadPromt();
                        else
                            inputSerialView.DownloadPromt(true);
                    }
                    else
                        inputSerialView.DownloadPromt(true);

                }
            }
        }
        /// <summary>
        /// The serial saved here is the upper-cased copy that ValidateSerialFunction stored before
        /// starting the check.
        /// </summary>
        private void CotcInputSerialCallback(bool _result)
        {
            inputSerialView.PromtResult(_result);
            if (_result)
            {
                SaveManager.Instance.SaveID(DataManager.Instance.selectDataContainer.id, DataManager.Instance.serialNumberContainer);
            }
        }
        private void ToARSceneFunction()
        {
            StartCoroutine(LoadSceneCoroutine());
        }
        /// <summary>
        /// Waits two seconds of scaled time, with the serial view's loading text showing, before
        /// replacing the scene.
        /// </summary>
        IEnumerator LoadSceneCoroutine()
        {
            yield return new WaitForSeconds(2f);

            SceneManager.LoadScene("ImageTargetScene");
        }

        //Input Button Function
        private void ValidateSerialFunction(string _serial)
        {
            DataManager.Instance.serialNumberContainer = _serial.ToUpper();
            CotcEvents.SelectEnviromentWithCallback(DataManager.Instance.selectDataContainer.cotcdatabaseid, _serial, CotcInputSerialCallback);
        }
        private void BuyCardFunction()
        {
            Application.OpenURL(DataManager.Instance.selectDataContainer.shoplink);
        }

        //Quit
        private void PromtQuit()
        {
            quitPromt.mainRoot.SetActive(true);
        }
        private void QuitYesFunction()
        {
            Application.Quit();
        }
        private void QuitCancelFunction()
        {
            quitPromt.mainRoot.SetActive(false);
        }

        //Back Button
        private void OnBackButton()
        {
            // Example: with the card list active the index is 1, so the main menu shows. With the
            // main menu active it is 0, so the quit prompt opens. With neither active it is 2, so
            // the card list shows.
            currentActiveView = GetActiveUIViewID();

            if(currentActiveView > 0)
                ShowView(views[currentActiveView-1]);
            else
                PromtQuit();
        }
        int GetActiveUIViewID()
        {
            for (int i = 0; i < views.Count; i++)
            {
                if (views[i].mainRoot.activeInHierarchy)
                    return i;
            }

            // none listed: the serial view, whose back is the last listed view
            return views.Count;
        }

        public void AboutUs()
        {
            mainMenu.aboutUs.SetActive(true);
        }

        public void ContactUs()
        {
            Application.OpenURL("http://www.cardshop.example/kontak/");
        }

        public void Disclaimer()
        {
        }

        public void ToStore()
        {
            Application.OpenURL("https://www.tokopedia.com/examplestore");
        }

        #region Key Input
        /// <summary>
        /// Unity reports the Android back button as KeyCode.Escape, so it also reaches
        /// OnBackButton.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnBackButton();
            }
        }
        #endregion
    }
}
