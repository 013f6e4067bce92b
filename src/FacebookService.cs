/*
 * Shares screenshots through the Facebook SDK. A singleton created on first use initialises FB
 * once, grabs the rendered screen into a texture that it keeps, and posts that texture with a
 * caption to me/photos. It logs in with publish permission first when no user is logged in.
 * PostScreenShot relies on a screenshot taken earlier by TakeScreenShotStream and reports false at
 * once without one; every outcome reaches the caller as a bool passed to its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Facebook.Unity;

namespace Master_UI
{
    public class FacebookService
    {
        private static FacebookService instance;

        /// <summary>
        /// The instance is created on first access, and nothing in this class ever clears it.
        /// </summary>
        public static FacebookService Instance
        {
            get
            {
                if (instance == null)
                    instance = new FacebookService();
                return instance;
            }
        }

        public Texture2D textureScreenShot;

        public void Init()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() => Debug.Log("<color=green>[FB] Initialized</color>"));
            }
        }

        public IObservable<Texture2D> TakeScreenShotStream()
        {
            // FromCoroutine starts the capture only when the stream is subscribed, and each
            // subscription takes a new screenshot.
            return Observable.FromCoroutine<Texture2D>(_observer => TakeScreenShotCoroutine(_observer));
        }

        private IEnumerator TakeScreenShotCoroutine(IObserver<Texture2D> _observer)
        {
            // ReadPixels must run after rendering has finished, so the capture waits for the end
            // of the frame.
            yield return new WaitForEndOfFrame();

            Texture2D _texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            _texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            _texture.Apply();
            // The previous screenshot is destroyed before being replaced, so only the latest
            // texture stays in memory.
            if (textureScreenShot != null)
                UnityEngine.Object.Destroy(textureScreenShot);
            textureScreenShot = _texture;

            _observer.OnNext(_texture);
            _observer.OnCompleted();
        }

        public void PostScreenShot(string _caption, Action<bool> _callback)
        {
            if (textureScreenShot == null)
            {
                Debug.Log("<color=red>[FB] No screenshot to post</color>");
                _callback(false);
                return;
            }

            if (FB.IsLoggedIn)
            {
                PostPhoto(_caption, _callback);
                return;
            }

            // The callback checks FB.IsLoggedIn instead of the login result, so any successful
            // login goes on to the post.
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, _loginResult =>
            {
                if (FB.IsLoggedIn)
                    PostPhoto(_caption, _callback);
                else
                {
                    Debug.Log("<color=red>[FB] Login failed : " + _loginResult.Error + "</color>");
                    _callback(false);
                }
            });
        }

        private void PostPhoto(string _caption, Action<bool> _callback)
        {
            WWWForm _form = new WWWForm();
            _form.AddBinaryData("image", textureScreenShot.EncodeToPNG(), "screenshot.png");
            _form.AddField("caption", _caption);

            FB.API("me/photos", HttpMethod.POST, _result =>
            {
                // A post counts as done only when the response carries no error text.
                bool _isPosted = string.IsNullOrEmpty(_result.Error);
                Debug.Log("<color=" + (_isPosted ? "green" : "red") + ">[FB] Post screenshot : " + (_isPosted ? "done" : _result.Error) + "</color>");
                _callback(_isPosted);
            }, _form);
        }
    }
}
