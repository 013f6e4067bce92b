/*
 * Sets up the shared CotcSdk Cloud. InitCotc finds the CotcGameObject in the scene, asks it for a
 * cloud asynchronously, stores the result in the static Cloud field, and then calls the caller's
 * callback. If no such object exists, it logs an error and returns without calling the callback.
 * Cloud stays null until the promise resolves, so code that uses it belongs in the callback.
 */
using UnityEngine;
using System;
using CotcSdk;

namespace SerialNumber
{
    public class CotcObject : MonoBehaviour
    {
        public static Cloud Cloud;

        public static void InitCotc(Action _callback)
        {

            CotcGameObject cotcgameObject = FindObjectOfType<CotcGameObject>();

            if (cotcgameObject == null)
            {
                Debug.LogError("Please put a Clan of the Cloud prefab in your scene!");

                return;
            }

            // A new handler is added on each call, so repeated InitCotc calls log each unhandled
            // exception more than once.
            Promise.UnhandledException += (sender, e) =>
            {
                Debug.LogError("Unhandled exception: " + e.Exception);
            };

            cotcgameObject.GetCloud()
            .Done((cloud) => {

            // Set the global variable
            Cloud = cloud;


                // Each failing request is retried once: the first failure has no UserData, so it
                // is marked and retried after 1000 ms, and a second failure finds the marker and
                // aborts.
                Cloud.HttpRequestFailedHandler = delegate (HttpRequestFailedEventArgs e)
                {
                    if (e.UserData == null)
                    {
                        e.UserData = new object();
                        e.RetryIn(1000); // Wait one seconds before retrying
                    }
                    else
                    {
                        e.Abort();
                    }
                };

                Debug.Log("Setup done");
                if (_callback != null)
                {
                    _callback();

                }
                // Executed when everything is ready, do something!
            });
        }
    }
}
