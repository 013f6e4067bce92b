/*
 * Fills DataManager's banner list and sprite list. Fetch first downloads a JSON banner manifest,
 * then downloads one image per listed banner and turns each image into a sprite. If the manifest
 * request fails, the default entries given to the constructor are appended instead, and the image
 * step is told not to download, so the defaults supply both the model and the sprite. This class
 * only appends to the two lists. Sprites are added in the order downloads finish, which may differ
 * from the banner list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Newtonsoft.Json;

[System.Serializable]
public class NewsBannerDownloader
{
    [System.Serializable]
    public class DefaultValues
    {
        public NEWS_BANNER_MODEL model;
        public Sprite bannerSprite;
    }

    public List<DefaultValues> defaultNewsBannerManifest;
    public NewsBannerDownloader(List<DefaultValues> _defaultValues)
    {
        defaultNewsBannerManifest = _defaultValues;
    }


    /// <summary>
    /// Runs the same chain as Fetch but always downloads images, even after the manifest has fallen
    /// back to defaults, and only logs the result.
    /// </summary>
    void Start()
    {
        IObservable<bool> stream = DownloadJSON()
        .SelectMany(isJsonDown => DownloadImage(), (isJsonDown, isImageDown) => isImageDown);

        stream.Subscribe(result =>
        {
            Debug.Log("Banner Image Download Success : " + result);
        });
    }

    /// <summary>
    /// The inner subscription is not tied to the returned Disposable.Empty, so disposing a
    /// subscriber does not stop downloads; the image step's value is ignored and true is emitted
    /// once it reports.
    /// </summary>
    public IObservable<bool> Fetch()
    {
        return Observable.Create((IObserver<bool> _observer) =>
        {
            IObservable<bool> stream = DownloadJSON()
            .SelectMany(isJsonDown => DownloadImage(isJsonDown), (isJsonDown, isImageDown) => isImageDown);

            stream.Subscribe(result =>
            {
                _observer.OnNext(true);
                _observer.OnCompleted();
            });
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Both branches complete the stream, so a failed request still lets the chain move on to the
    /// image step.
    /// </summary>
    IObservable<bool> DownloadJSON()
    {
        return Observable.Create((IObserver<bool> observer) =>
        {
            ObservableWWW.Get(GameParam.BANNER_UI_URL).Subscribe(result =>
            {
                // Entries are appended to whatever the list already holds, so a second successful
                // fetch duplicates them.
                DataManager.Instance.bannerPropertyList.AddRange(JsonConvert.DeserializeObject<List<NEWS_BANNER_MODEL>>(result));
                observer.OnNext(true);
                observer.OnCompleted();
            },
            Error =>
            {
                Debug.LogError("<color=green>Load local dataset</color> : " + Error);
                UseDefaultValues();
                observer.OnNext(false);
                observer.OnCompleted();
            });
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Each default model and its sprite are appended in the same iteration, so they enter their
    /// lists together.
    /// </summary>
    void UseDefaultValues()
    {
        for (int i = 0; i < defaultNewsBannerManifest.Count; i++)
        {
            Debug.Log("<color=green>Default values</color>");
            DataManager.Instance.bannerPropertyList.Add(defaultNewsBannerManifest[i].model);
            DataManager.Instance.spriteList.Add(defaultNewsBannerManifest[i].bannerSprite);
        }
    }

    IObservable<bool> DownloadImage(bool _needDownload = true)
    {
        return Observable.Create((IObserver<bool> observer) =>
        {
            // one step per image, and one for the loop below, so that it reports once all are in
            int _imagesLeft = (_needDownload ? DataManager.Instance.bannerPropertyList.Count : 0) + 1;
            // Example: with 3 banners the counter starts at 4, the three image callbacks bring it
            // to 1, and the trailing call brings it to 0. The error path also calls this, so a
            // failed image does not hold back completion.
            Action _imageDone = () =>
            {
                if (--_imagesLeft == 0)
                {
                    observer.OnNext(true);
                    observer.OnCompleted();
                }
            };

            if (_needDownload)
            {
                for (int i = 0; i < DataManager.Instance.bannerPropertyList.Count; i++)
                {
                    ObservableWWW.GetWWW(DataManager.Instance.bannerPropertyList[i].imageurl).Subscribe(result =>
                    {
                        // The texture is sized from the downloaded image and created without
                        // mipmaps; LoadImageIntoTexture then fills it with the image data.
                        Texture2D tex = new Texture2D(result.texture.width, result.texture.height, TextureFormat.DXT1, false);
                        result.LoadImageIntoTexture(tex);
                        Rect rec = new Rect(0, 0, tex.width, tex.height);
                        // Pivot Vector2.one is the sprite's top-right corner, at 100 pixels per
                        // world unit.
                        Sprite spriteToUse = Sprite.Create(tex, rec, Vector2.one, 100);
                        if (spriteToUse != null)
                        {
                            DataManager.Instance.spriteList.Add(spriteToUse);
                        }
                        else
                        {
                            observer.OnError(new System.Exception("Sprite Error"));
                        }
                        _imageDone();
                    },
                    Error =>
                    {
                        Debug.LogError("Banner image : " + Error);
                        _imageDone();
                    });
                }
            }
            // This call matches the +1 in the counter, so completion can only happen after every
            // request has been started. When no downloads were requested it is the only call and
            // completes at once.
            _imageDone();
            return Disposable.Empty;
        });
    }
}
