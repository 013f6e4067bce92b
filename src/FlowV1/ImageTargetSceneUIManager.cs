/*
 * Runs the image-target scene's UI. While enabled it handles TrackableEvents and UIEvents, and it
 * keeps the feature database that other code reads and writes through those events. Awake sets up
 * the trackable UI, then the overlay with all locally held dataset models. Leaving the scene shows
 * loading, stops the object tracker and unloads the asset bundles before the next scene loads.
 * Switching to another dataset also starts that dataset's bundle download and waits for its
 * progress entry to reach 999 before reloading ImageTargetScene.
 */
namespace FlowV1
{
    using UnityEngine;
    using UniRx;
    using UnityEngine.EventSystems;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using UnityEngine.SceneManagement;

    public class ImageTargetSceneUIManager : MonoBehaviour
    {
        public UITrackable trackableUI;
        public UITrackableNavigation overlayUI;
        public GameObject loading;

        /// <summary>
        /// Starts as an empty instance, so GetFeatureDatabase returns an object even before any
        /// SetFeatureDatabase call; SetFeatureDatabase replaces it wholesale.
        /// </summary>
        private FeatureDatabase featureDatabase = new FeatureDatabase();

        private void OnEnable()
        {
            // Each += here has a matching -= in OnDisable; the events are static, so an unmatched
            // subscription would keep calling this component after it is disabled.
            TrackableEvents.FeatureDatabaseE += GetFeatureDatabase;
            TrackableEvents.SetFeatureDatabaseE += SetFeatureDatabase;
            TrackableEvents.OnTargetDetectedE += OnTargetFound;
            TrackableEvents.OnTargetLostE += OnTargetLost;
            UIEvents.AboutUsE += AboutUs;
            UIEvents.ContactUsE += ContactUs;
            UIEvents.DisclaimerE += Disclaimer;
            UIEvents.ToStoreE += ToStore;
        }

        private void OnDisable()
        {
            TrackableEvents.FeatureDatabaseE -= GetFeatureDatabase;
            TrackableEvents.SetFeatureDatabaseE -= SetFeatureDatabase;
            TrackableEvents.OnTargetDetectedE -= OnTargetFound;
            TrackableEvents.OnTargetLostE -= OnTargetLost;
            UIEvents.AboutUsE -= AboutUs;
            UIEvents.ContactUsE -= ContactUs;
            UIEvents.DisclaimerE -= Disclaimer;
            UIEvents.ToStoreE -= ToStore;
        }

        private void Awake()
        {
            // SelectMany starts overlayUI.Init only after trackableUI.Init emits, and its result
            // selector passes the trackable value on and drops the overlay's.
            var stream = trackableUI.Init(ReplayFunction, ChangeLanguageFunction).SelectMany(_trackableReady =>
            {
                return overlayUI.Init(BackButtonFunc, DataManager.Instance.KMDatasetFetcher.local_KM_DATASET_MODEL.Values.ToList(),
            SwitchSceneFunc);
            }, (_trackableReady, _overlayReady) => _trackableReady);

            // Subscribing starts the chain; the emitted value is ignored.
            stream.Subscribe(_val =>
             {
             });
        }

        private void ReplayFunction()
        {
            TrackableEvents.OnReplay();
        }

        private void ChangeLanguageFunction()
        {
            // Both branches raise OnChangeLanguage; only when the current language is English is
            // IsEnglish then logged, read after the event has run.
            if (I2.Loc.LocalizationManager.CurrentLanguage == "English")
            {
                TrackableEvents.OnChangeLanguage();
                Debug.LogError("English : " + TrackableEvents.IsEnglish());
            }
            else
            {
                TrackableEvents.OnChangeLanguage();
            }
        }

        private void BackButtonFunc()
        {
            // Order matters: MainMenu loads only inside the callback that UnloadAllAssetBundle
            // invokes, after the tracker is stopped, and a forced GC follows the load call.
            loading.SetActive(true);

            Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Stop();

            DataManager.Instance.assetBundleFetcher.UnloadAllAssetBundle(
            () =>
           {
               SceneManager.LoadScene("MainMenu");
               GC.Collect();
           });
        }

        private void SwitchSceneFunc(KM_DATASET_MODEL _selectedData)
        {
            loading.SetActive(true);
            Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().Stop();

            DataManager.Instance.assetBundleFetcher.UnloadAllAssetBundle(
            () =>
           {
               // Inside the unload callback: store the selection, start fetching its bundle, then
               // poll SwitchSceneLoadingStream; ImageTargetScene reloads once that coroutine emits
               // true.
               DataManager.Instance.selectDataContainer = _selectedData;

               DataManager.Instance.assetBundleFetcher.FetchAssetBundleAsync(_selectedData);
               var stream = Observable.FromCoroutine<bool>((_observer) => SwitchSceneLoadingStream(_selectedData, _observer));
               stream.Subscribe((_val) =>
                {
                    GC.Collect();
                    SceneManager.LoadScene("ImageTargetScene");
                });
           });
        }

        private IEnumerator SwitchSceneLoadingStream(KM_DATASET_MODEL _data, IObserver<bool> _observer)
        {
            var _progress = DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_data.id];
            // Polls once per frame; any value of 999 or more ends the wait, after which the
            // observer gets OnNext(true) and then OnCompleted, once each.
            while (_progress < 999f)
            {
                _progress = DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_data.id];
                Debug.Log("<color=red>" + _progress + "</color>");

                yield return new WaitForEndOfFrame();
            }

            _observer.OnNext(true);
            _observer.OnCompleted();
        }

        private void OnTargetFound()
        {
            // Detection also closes the FBShare preview before the trackable root is shown; loss
            // only hides the root.
            overlayUI.FBShare.ClosePreview();

            trackableUI.mainRoot_.SetActive(true);
        }

        private void OnTargetLost()
        {
            trackableUI.mainRoot_.SetActive(false);
        }

        private void SetFeatureDatabase(FeatureDatabase _database)
        {
            Debug.Log("<color=green>Added to feature database" + _database.id + "</color>");
            featureDatabase = _database;
        }

        private FeatureDatabase GetFeatureDatabase()
        {
            return featureDatabase;
        }

        // UIs ----------------------------------------------------------------------

        public void AboutUs()
        {
            Debug.Log("<color=green>About Us</color>");
            overlayUI.aboutUsWindow.SetActive(true);
        }

        public void ContactUs()
        {
            Application.OpenURL("http://www.cardcompany.example/kontak/");
        }

        public void Disclaimer()
        {
        }

        public void ToStore()
        {
            Application.OpenURL("https://www.tokopedia.com/examplecardstore");
        }
    }
}
