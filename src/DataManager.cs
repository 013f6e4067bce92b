/*
 * Holds the app-wide data and answers the DataEvents and TrackableEvents requests while enabled,
 * serving the catalogue and local copies kept by KMDatasetFetcher. SetSelectedParams stores the
 * chosen set in selectDataContainer, and both LoadAssetBundle and GetSubtitle read that field, so
 * a set must be selected before either is used. LoadAssetBundle starts a coroutine that watches
 * the fetcher's progress each frame and switches the UI either to the AR scene or back to the
 * menu. The language is kept only in I2's CurrentLanguage, switched between English and
 * Indonesian.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FlowV1;

public class DataManager : MonoBehaviour
{
	const string ENGLISH = "English";
	const string INDONESIAN = "Indonesian";

	public static DataManager Instance;

	public KMDatasetFetcher KMDatasetFetcher = new KMDatasetFetcher ();
	public AssetBundleFetcher assetBundleFetcher = new AssetBundleFetcher ();
	public SubtitleContentFetcher subtitleContentFetcher = new SubtitleContentFetcher ();
	public KM_DATASET_MODEL selectDataContainer;
	public string serialNumberContainer;
	public List<BurgerMenuButtonModel> burgerButtonModels = new List<BurgerMenuButtonModel> ();
	public List<NEWS_BANNER_MODEL> bannerPropertyList = new List<NEWS_BANNER_MODEL> ();
	public List<Sprite> spriteList = new List<Sprite> ();
	public COTC_Keys_MODEL currentSelectedCOTCKeys = new COTC_Keys_MODEL ();

	/// <summary>
	/// Instance points to whichever manager woke most recently, and DontDestroyOnLoad keeps that
	/// object alive across scene loads.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// The handlers are attached only while the component is enabled, so a disabled manager answers
	/// none of these events.
	/// </summary>
	void OnEnable ()
	{
		DataEvents.GetNewKMDatasetE += GetNewKMDataset;
		DataEvents.GetOldKMDatasetE += GetOldKMDataset;
		DataEvents.SetSelectedParamsE += SetSelectedParams;
		DataEvents.LoadAssetBundleE += LoadAssetBundle;
		DataEvents.UnloadAllAssetBUndleE += UnloadAllAssetBundle;
		TrackableEvents.IsEnglishE += IsEnglish;
		TrackableEvents.OnChangeLanguageE += ChangeLanguage;
		TrackableEvents.SetIsEnglishE += SetIsEnglish;
	}

	void OnDisable ()
	{
		DataEvents.GetNewKMDatasetE -= GetNewKMDataset;
		DataEvents.GetOldKMDatasetE -= GetOldKMDataset;
		DataEvents.SetSelectedParamsE -= SetSelectedParams;
		DataEvents.LoadAssetBundleE -= LoadAssetBundle;
		DataEvents.UnloadAllAssetBUndleE -= UnloadAllAssetBundle;
		TrackableEvents.IsEnglishE -= IsEnglish;
		TrackableEvents.OnChangeLanguageE -= ChangeLanguage;
		TrackableEvents.SetIsEnglishE -= SetIsEnglish;
	}

	/// <summary>
	/// This replaces any entry with the same id and then writes the whole dictionary again, so the
	/// stored file always matches the copy in memory.
	/// </summary>
	public void SaveToKMDataset (KM_DATASET_MODEL _data)
	{
		KMDatasetFetcher.local_KM_DATASET_MODEL [_data.id] = _data;
		ES2.Save (KMDatasetFetcher.local_KM_DATASET_MODEL, KMDatasetFetcher.KM_DATASET_TAG);
		Debug.Log ("<color=green>Saved " + _data.id + " v" + _data.version + " to local KM dataset</color>");
	}

	public void LoadSubtitleContent (string _id)
	{
		subtitleContentFetcher.LoadJSON (_id);
	}

	public string GetSubtitle ()
	{
		return assetBundleFetcher.LoadSubtitle (selectDataContainer.id);
	}

	List<KM_DATASET_MODEL> GetNewKMDataset ()
	{
		return KMDatasetFetcher.new_KM_DATASET_MODELs;
	}

	Dictionary<string, KM_DATASET_MODEL> GetOldKMDataset ()
	{
		return KMDatasetFetcher.local_KM_DATASET_MODEL;
	}

	/// <summary>
	/// Only _number chooses the set; the other three arguments are only logged. A number outside
	/// new_KM_DATASET_MODELs makes the list indexer throw.
	/// </summary>
	void SetSelectedParams (int _number, string _filename, int _version, string _key)
	{
		selectDataContainer = KMDatasetFetcher.new_KM_DATASET_MODELs [_number];
		Debug.Log ("<color=green>Selected " + _key + " (" + _filename + " v" + _version + ")</color>");
	}

	void LoadAssetBundle ()
	{
		StartCoroutine (LoadAssetBundleCoroutine (selectDataContainer));
	}

	/// <summary>
	/// The coroutine polls once per frame until the fetcher's assetDictionary holds the id.
	/// TryGetValue sets _progress to 0 while no progress has been reported. A negative value means
	/// the download failed: the download panel is hidden, the menu is rebuilt from both lists, and
	/// the coroutine ends without loading the AR scene.
	/// </summary>
	IEnumerator LoadAssetBundleCoroutine (KM_DATASET_MODEL _data)
	{
		assetBundleFetcher.FetchAssetBundleAsync (_data);

		float _progress = 0;
		while (!assetBundleFetcher.assetDictionary.ContainsKey (_data.id)) {
			assetBundleFetcher.assetBundleDonwloadProggress.TryGetValue (_data.id, out _progress);
			if (_progress < 0) {
				UIEvents.ShowDownload (false);
				UIEvents.ShowMenu (KMDatasetFetcher.new_KM_DATASET_MODELs, KMDatasetFetcher.local_KM_DATASET_MODEL);
				yield break;
			}
			UIEvents.ShowDownload (true, _progress);
			yield return null;
		}

		UIEvents.ShowDownload (false, _progress);
		UIEvents.LoadARScene ();
	}

	void UnloadAllAssetBundle (Action _callback)
	{
		assetBundleFetcher.UnloadAllAssetBundle (_callback);
	}

	bool IsEnglish ()
	{
		return I2.Loc.LocalizationManager.CurrentLanguage == ENGLISH;
	}

	/// <summary>
	/// Any current language other than English counts as not English, so the first switch from
	/// Indonesian, or from an empty name, gives English.
	/// </summary>
	void ChangeLanguage ()
	{
		SetIsEnglish (!IsEnglish ());
	}

	/// <summary>
	/// The language is set before TrackableEvents.ChangeLanguage is raised, so listeners already
	/// read the new value.
	/// </summary>
	void SetIsEnglish (bool _isEnglish)
	{
		I2.Loc.LocalizationManager.CurrentLanguage = _isEnglish ? ENGLISH : INDONESIAN;
		Debug.Log ("<color=green>Language : " + I2.Loc.LocalizationManager.CurrentLanguage + "</color>");
		TrackableEvents.ChangeLanguage ();
	}
}
