/*
 * Startup screen: fetches the dataset list, then news banners, then dataset textures and icons,
 * strictly in that sequence. When all are done and the news fetch reported success, it hides
 * loading and shows a button that loads MainMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

public class InitManager : MonoBehaviour
{
    private bool isVuforiaError;
    public GameObject notificationButton;
    public GameObject loadingObj;
    public List<NewsBannerDownloader.DefaultValues> defaultNewsValue;
    private NewsBannerDownloader newsBannerDownloader;

    private void Awake()
    {
        // Built in Awake from the inspector defaults, so it exists before Start chains its Fetch.
        newsBannerDownloader = new NewsBannerDownloader(defaultNewsValue);
    }

    // Use this for initialization
    void Start()
    {
        var stream = Observable.FromCoroutine(DataManager.Instance.KMDatasetFetcher.Fetch).
                    SelectMany(_unit => newsBannerDownloader.Fetch(), (unit, isNewsFetched) => new { unit, isNewsFetched }).
                    SelectMany((_pair) =>
                    {
                        return Observable.FromCoroutine(DataManager.Instance.KMDatasetFetcher.FetchKMDATASETTexturesAndIcon);
                    }, (_pair, _texturesUnit) =>
                    {
                        // Only the news flag reaches the subscriber; if it is false, loading stays
                        // visible and the button never appears.
                        return _pair.isNewsFetched;
                    });

        stream.Subscribe((_val) =>
        {
            if (_val)
            {
                ActivateButton();
            }
        });
    }

    private void ActivateButton()
    {
        loadingObj.SetActive(false);
        notificationButton.SetActive(true);

        notificationButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangeScene();
        });
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
