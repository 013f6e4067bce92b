/*
 * Static event hub through which data requests are forwarded to whichever handlers subscribe.
 * These requests cover fetching the dataset list, validating a serial, loading or unloading asset
 * bundles, selecting a dataset and reading subtitles. Void methods fire and forget, and they do
 * nothing when no handler is attached. Methods that return a value return null when no handler
 * exists. When several handlers are attached to a returning event, C# delegate invocation gives
 * back only the last handler's return value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class DataEvents
{
    public static event VoidWithoutParams Fetch_KM_DATASET_E;
    public static void Fetch_KM_DATASET()
    {
        if (Fetch_KM_DATASET_E != null)
        {
            Fetch_KM_DATASET_E();
        }
    }

    public static event VoidWithoutParams ValidateSerialE;
    public static event GetOldKMDatasetDlgt GetOldKMDatasetE;
    public static event GetNewKMDatasetDlgt GetNewKMDatasetE;
    public static event UnloadAllAssetDlgt UnloadAllAssetBUndleE;
    public static event VoidWithoutParams LoadAssetBundleE;
    public static event SetSelectedParamsDlgt SetSelectedParamsE;
    public static event GetSubtitleDlgt GetSubtitleE;
    public static event VoidWithStringParam LoadSubtitleContentE;

    public static void ValidateSerial()
    {
        if (ValidateSerialE != null)
        {
            ValidateSerialE();
        }
    }

    /// <summary>
    /// Returns null rather than an empty dictionary when nothing is subscribed, so callers have to
    /// null-check the result.
    /// </summary>
    public static Dictionary<string, KM_DATASET_MODEL> GetOldKMDataset()
    {
        if (GetOldKMDatasetE != null)
        {
            return GetOldKMDatasetE();
        }

        return null;
    }

    /// <summary>
    /// Same contract as GetOldKMDataset, but the subscriber supplies a list instead of a dictionary
    /// keyed by string.
    /// </summary>
    public static List<KM_DATASET_MODEL> GetNewKMDataset()
    {
        if (GetNewKMDatasetE != null)
        {
            return GetNewKMDatasetE();
        }

        return null;
    }

    /// <summary>
    /// The callback is reached only through a handler; with no subscriber it is dropped and never
    /// called.
    /// </summary>
    public static void UnloadAllAssetBundle(Action _callback)
    {
        if (UnloadAllAssetBUndleE != null)
        {
            UnloadAllAssetBUndleE(_callback);
        }
    }

    public static void LoadAssetBundle()
    {
        if (LoadAssetBundleE != null)
        {
            LoadAssetBundleE();
        }
    }

    /// <summary>
    /// Forwards the four values unchanged; what each one means is decided by the subscriber.
    /// </summary>
    public static void SetSelectedParams(int _number, string _filename, int _version, string _key)
    {
        if (SetSelectedParamsE != null)
        {
            SetSelectedParamsE(_number, _filename, _version, _key);
        }
    }

    /// <summary>
    /// Returns the subscriber's subtitle text, or null when nothing is subscribed.
    /// </summary>
    public static string GetSubtitle()
    {
        if (GetSubtitleE != null)
        {
            return GetSubtitleE();
        }
        return null;
    }

    /// <summary>
    /// The key is passed straight to the subscriber; nothing here checks it for null or empty.
    /// </summary>
    public static void LoadSubtitleContent(string _key)
    {
        if (LoadSubtitleContentE != null)
        {
            LoadSubtitleContentE(_key);
        }
    }
    
    public delegate void VoidWithoutParams();
    public delegate void VoidWithStringParam(string _val);
    public delegate Dictionary<string, KM_DATASET_MODEL> GetOldKMDatasetDlgt();
    public delegate List<KM_DATASET_MODEL> GetNewKMDatasetDlgt();
    public delegate void UnloadAllAssetDlgt(Action _callback);
    public delegate void SetSelectedParamsDlgt(int _number, string _filename, int _version, string _key);
    public delegate string GetSubtitleDlgt();
}
