/*
 * Runs the serial-entry screen as states over two panels: the input panel, and a shared message
 * panel whose text and OK button serve authentication, download progress and loading. Validation
 * starts a text animation and calls the manager's check, whose result returns through PromtResult.
 * OK after success leads to DownloadPromt, which either downloads while polling the fetcher's
 * progress or loads from cache. Both routes end in ToArScene, which hands over to the manager's
 * scene load, and the back button also cancels a running progress poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UniRx;
using UnityEngine.SceneManagement;
using Vuforia;

namespace FlowV1
{
    [System.Serializable]
    public class UIInputSerial : IUIView
    {
        public GameObject root;
        public GameObject backBtnGO;

        public GameObject mainRoot { get { return root; } }

        public InputPromt inputPromt;
        public AuthenticatePromt authenticatePromt;
        public Button backButton;
        

        UnityAction toARSceneFunction;
        UnityAction backFunction;
        Action<string> validateSerialFunction;

        IDisposable loadingCoroutine;
        IDisposable downloadProgressCoroutine;

        public IObservable<bool> Init(UnityAction _toARSceneFunction, Action<string> _validateFunction, UnityAction _backFunction, UnityAction _orderFunction)
        {
            return Observable.Create<bool>(observer =>
            {
                toARSceneFunction = _toARSceneFunction;
                validateSerialFunction = _validateFunction;

                inputPromt.inputSerialButton.onClick.AddListener(ValidateSerialButton);
                inputPromt.orderButton.onClick.AddListener(_orderFunction);

                // Writing the upper-cased text raises onValueChanged again, but that value is
                // already upper case, so the setter sees no change and the loop stops.
                inputPromt.inputSerialField.onValueChanged.AddListener(_val => 
                {
                    InputFieldToUpper(_val);
                });

                backFunction = _backFunction;
                backButton.onClick.AddListener(backFunction);
                // Added after backFunction so going back also disposes any running progress
                // subscription, stopping its coroutine before it can call ToArScene.
                backButton.onClick.AddListener(StopShowingDownloadProggres);

                observer.OnNext(true);
                observer.OnCompleted();            

                return Disposable.Empty;
            });
        }

        void ValidateSerialButton()
        {
            // The animation subscription is stored before the check runs because PromtResult
            // disposes it, and the result may arrive during the validateSerialFunction call
            // itself.
            loadingCoroutine = Observable.FromCoroutine(LoadingCoroutine).Subscribe();

            validateSerialFunction(inputPromt.inputSerialField.text);

            backButton.gameObject.SetActive(false);
            inputPromt.root.SetActive(false);
            authenticatePromt.okButton.gameObject.SetActive(false);
            authenticatePromt.root.SetActive(true);
        }

        /// <summary>
        /// Loops until disposed, stepping every 0.1 seconds of real time so a zero time scale does
        /// not freeze it.
        /// </summary>
        IEnumerator LoadingCoroutine()
        {
            while (true)
            {
                authenticatePromt.info.text = AuthenticatingWaitAnimation();
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }

        string AuthenticatingWaitAnimation()
        {
            // Cycles the base wait text through one, two and three trailing dots and back. Any
            // other current text, such as an earlier result message, restarts at the base text.
            switch (authenticatePromt.info.text)
            {
                case "Tunggu Sebentar, Sedang Mengauthentikasi": return "Tunggu Sebentar, Sedang Mengauthentikasi.";
                case "Tunggu Sebentar, Sedang Mengauthentikasi.": return "Tunggu Sebentar, Sedang Mengauthentikasi..";
                case "Tunggu Sebentar, Sedang Mengauthentikasi..": return "Tunggu Sebentar, Sedang Mengauthentikasi...";
                default: return "Tunggu Sebentar, Sedang Mengauthentikasi";
            }
        }

        public void PromtInput()
        {
            authenticatePromt.root.SetActive(false);
            inputPromt.root.SetActive(true);
            backButton.gameObject.SetActive(true);
            // Clears the result listeners that PromtResult adds, since each result adds a new one
            // to the same OK button.
            authenticatePromt.okButton.onClick.RemoveAllListeners();
        }
        
        public void PromtResult(bool _isAuthenticated)
        {
            loadingCoroutine.Dispose();

            if (_isAuthenticated)
            {
                authenticatePromt.info.text = "Authentikasi Sukses!";
                authenticatePromt.okButton.onClick.AddListener(() => { DownloadPromt(); });
            }
            else
            {
                authenticatePromt.info.text = "Authentikasi Gagal!";
                authenticatePromt.okButton.onClick.AddListener(() => { PromtInput(); });
            }

            authenticatePromt.okButton.gameObject.SetActive(true);
        }

		/// <summary>
		/// With false it shows "Loading...", starts the fetch and keeps back visible so the user
		/// can cancel while DownloadProgressCoroutine reports. With true it hides back and waits in
		/// LoadAssetBundleFromCache. Either way completion calls ToArScene, but only the download
		/// subscription is kept, so only it can be cancelled.
		/// </summary>
		public void DownloadPromt(bool _isDownloaded = false)
		{
			inputPromt.root.SetActive(false);
            authenticatePromt.root.SetActive(false);

            if (!_isDownloaded)
            {
                Debug.LogError("[DOWNLOAD PROMPT] IS NOT DOWNLOADED");

                backButton.gameObject.SetActive(true);
                authenticatePromt.info.text = "Loading...";
                authenticatePromt.okButton.gameObject.SetActive(false);
                
                DataManager.Instance.assetBundleFetcher.FetchAssetBundleAsync(DataManager.Instance.selectDataContainer);
                
                downloadProgressCoroutine = DownloadProgressStream(DataManager.Instance.selectDataContainer.id).Subscribe(_val => 
                {
                    ToArScene();
                });
            }
            else
            {
                backButton.gameObject.SetActive(false);
                authenticatePromt.okButton.gameObject.SetActive(false);
                Observable.FromCoroutine<bool>(observer => LoadAssetBundleFromCache(DataManager.Instance.selectDataContainer.id, observer)).Subscribe(_val => 
                {
                    ToArScene();
                });
            }
                
		}

        IObservable<bool> DownloadProgressStream(string _KM_DATASET_ID)
        {
            return Observable.FromCoroutine<bool>(observer => DownloadProgressCoroutine(DataManager.Instance.selectDataContainer.id, observer));
        }

        /// <summary>
        /// Waits each end of frame until the fetcher's progress for the id reaches 999, animating
        /// the loading text meanwhile. The id must have a progress entry after the fetch call, or
        /// the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        IEnumerator LoadAssetBundleFromCache(string _KM_DATASET_ID, IObserver<bool> _observer = null)
        {
            DataManager.Instance.assetBundleFetcher.FetchAssetBundleAsync(DataManager.Instance.selectDataContainer);

            while (DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_KM_DATASET_ID] < 999)
            {
                LoadingTextAnimation();
                yield return new WaitForEndOfFrame();
            }

            if(_observer != null)
            {
                _observer.OnNext(true);
                _observer.OnCompleted();
            }
        }

        /// <summary>
        /// Polls while progress stays within 0 to 100 inclusive; for example, 42.6 shows as 43%
        /// through "N0". A value above 100 ends the loop and signals completion. A negative one
        /// shows the failure text and ends without signalling, so ToArScene is not called.
        /// </summary>
        IEnumerator DownloadProgressCoroutine(string _KM_DATASET_ID, IObserver<bool> _observer)
        {
            Debug.LogError("DownloadProgressCoroutine");

            float _progress = DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_KM_DATASET_ID];
            while (_progress >= 0 && _progress <= 100)
            {
                _progress = DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_KM_DATASET_ID];

                authenticatePromt.info.text = "Downloading...\nPlease wait\n" + _progress.ToString("N0")+"%";
                backBtnGO.SetActive(false);

                yield return new WaitForEndOfFrame();
            }

            if (_progress < 0)
            {
                authenticatePromt.info.text = "Download Gagal!";
                yield break;
            }

            _observer.OnNext(true);
            _observer.OnCompleted();
        }

        void ShowToARButton()
        {
            authenticatePromt.info.text = "Tekan Tombol Lanjut\nuntuk memulai.";
            authenticatePromt.okButton.onClick.RemoveAllListeners();
            authenticatePromt.okButton.onClick.AddListener(ToArScene);
            authenticatePromt.okButton.gameObject.SetActive(true);
        }

		/// <summary>
		/// Leaves only the message panel with the loading text, hiding input, back and OK so no
		/// further clicks interrupt the scene change.
		/// </summary>
		public void ToArScene()
		{
            Debug.Log("----- To AR Scene");

			inputPromt.root.SetActive(false);
			backButton.gameObject.SetActive(false);
			authenticatePromt.okButton.gameObject.SetActive(false);
			authenticatePromt.root.SetActive(true);
            authenticatePromt.info.text = "Loading...";

            toARSceneFunction();
		}

        /// <summary>
        /// The "Loading..." text set elsewhere falls to the default case and resets to "Loading",
        /// then each call adds one dot up to three.
        /// </summary>
        public void LoadingTextAnimation()
        {
            switch (authenticatePromt.info.text)
            {
                case "Loading": authenticatePromt.info.text = "Loading."; break;
                case "Loading.": authenticatePromt.info.text = "Loading.."; break;
                case "Loading..": authenticatePromt.info.text = "Loading..."; break;
                default: authenticatePromt.info.text = "Loading"; break;
            }
        }

        void StopShowingDownloadProggres()
        {
            if (downloadProgressCoroutine != null)
                downloadProgressCoroutine.Dispose();
        }

        void InputFieldToUpper(string _val)
        {
            inputPromt.inputSerialField.text = _val.ToUpper();
        }

        [System.Serializable]
        public class InputPromt
        {
            public GameObject root;
            public InputField inputSerialField;
            public Button inputSerialButton;
            public Button orderButton;
        }
        [System.Serializable]
        public class AuthenticatePromt
        {
            public GameObject root;
            public Text info;
            public Button okButton;
        }
    }
}
