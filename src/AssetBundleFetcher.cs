/*
 * Fetches asset bundles for datasets from a server or from local files, keeps each loaded bundle
 * under its dataset id, and reads the JSON list of asset models inside it. A remote fetch starts
 * two downloads: a shared sprite bundle and the dataset's own bundle, which reports progress. When
 * a bundle arrives, its models are parsed, and the DataManager then saves the dataset (remote
 * only) and loads subtitle content. GetPrefabs, GetSubtitleNames and LoadSubtitle read the stored
 * bundles and models, so a fetch for that id must finish first. UnloadAllAssetBundle clears the
 * bundles but keeps the parsed model lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


[System.Serializable]
public class AssetBundleFetcher
{
	/// <summary>
	/// Loaded bundles keyed by dataset id. The shared sprite bundle is stored here too, under
	/// GameParam.REQUIRE_SPRITE_URL, so it is unloaded with the rest.
	/// </summary>
	public Dictionary<string, AssetBundle> assetDictionary;
	/// <summary>
	/// Asset models parsed from each bundle's JSON content file, keyed by dataset id. Only the
	/// first list stored for an id is kept.
	/// </summary>
	public Dictionary<string, List<KM_ASSET_MODEL>> assetModelListDictionary;
	/// <summary>
	/// Download progress per dataset id in percent, from 0 to 100. The remote fetch writes -1 when
	/// the main bundle download fails.
	/// </summary>
	public Dictionary<string, float> assetBundleDonwloadProggress;
	AssetBundle currentActiveAssetBundle;

	public AssetBundleFetcher ()
	{
		assetDictionary = new Dictionary<string, AssetBundle> ();
		assetModelListDictionary = new Dictionary<string, List<KM_ASSET_MODEL>> ();
		assetBundleDonwloadProggress = new Dictionary<string, float> ();
	}

	#region fetch_from_db
	public void FetchAssetBundleAsync (KM_DATASET_MODEL _data)
	{
		// Skips ids whose bundle is already stored. Every call that gets past this check resets
		// the progress entry to 0.
		if (!assetDictionary.ContainsKey (_data.id)) {

			assetBundleDonwloadProggress [_data.id] = 0;

			Debug.Log ("<color=yellow>Begin fetch asset bundle \"" + GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + _data.filename + "\" from server</color>");

			var progress = new ScheduledNotifier<float> ();
			progress.Subscribe (x => {
				// The notifier reports a fraction, so 0.42 is stored as 42.
				assetBundleDonwloadProggress [_data.id] = x * 100;
			});


			// The sprite bundle loads independently of the dataset bundle. Its failure is only
			// logged and leaves the progress entry untouched.
			ObservableWWW.LoadFromCacheOrDownload (GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + GameParam.REQUIRE_SPRITE_URL, _data.version).Subscribe (spriteBundle => {
				FinishFetchSprites (spriteBundle, _data);
			}, _eer => {
				Debug.Log ("<color=red>" + _eer + "</color>");
			});

			ObservableWWW.LoadFromCacheOrDownload (GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + _data.filename, _data.version, progress).Subscribe (_bundle => {
				FinnishFetch (_bundle, _data);
			}, _eer => {
				Debug.Log ("<color=red>" + _eer + "</color>");
				// -1 lies outside the 0 to 100 range, which marks this id as failed.
				assetBundleDonwloadProggress [_data.id] = -1;
			});

			Debug.Log ("[ASSET BUNDLE FETCHER] CR FETCH ASSET BUNDLE ASYNC : " + (GameParam.DATASET_ASSETBUNDLE_FOLDER_URL + _data.filename + _data.version));
		}
	}

	private void FinishFetchSprites (AssetBundle _bundle, KM_DATASET_MODEL _data)
	{
		// Indexer assignment overwrites the previous sprite bundle, so fetching several datasets
		// does not throw on the shared key.
		assetDictionary [GameParam.REQUIRE_SPRITE_URL] = _bundle;
		Debug.Log ("[ASSET BUNDLE FETCHER] FINISH FETCH SPRITES : " + GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH (_data.id));
	}

	private void FinnishFetch (AssetBundle _bundle, KM_DATASET_MODEL _data)
	{
		// Add throws if this id is already present.
		assetDictionary.Add (_data.id, _bundle);
		Debug.Log ("[ASSET BUNDLE FETCHER] FINISH FETCH : " + GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH (_data.id));
		TextAsset targetFile = (TextAsset)_bundle.LoadAsset (GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH (_data.id));
		// The content file is a JSON array of KM_ASSET_MODEL entries, found at the path that
		// GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH gives for this id.
		List<KM_ASSET_MODEL> assetModels = JsonConvert.DeserializeObject<List<KM_ASSET_MODEL>> (targetFile.text);
		if (!assetModelListDictionary.ContainsKey (_data.id)) {
			assetModelListDictionary.Add (_data.id, assetModels);
		}

		// Runs only after the bundle and its models are stored, and subtitle content for the same
		// id is loaded after that.
		DataManager.Instance.SaveToKMDataset (_data);
		Debug.Log ("<color=light green>Downloaded assetbunle " + _data.filename + "</color>");
		DataManager.Instance.LoadSubtitleContent (_data.id);
	}
	#endregion

	#region fetch_from_local
	public void FetchLocalAssetBundleAsync (KM_DATASET_MODEL _data)
	{
		Debug.LogError (assetDictionary);
		if (!assetDictionary.ContainsKey (_data.id)) {
			// Unlike the remote fetch, an existing progress entry is kept rather than reset to 0.
			if (!assetBundleDonwloadProggress.ContainsKey (_data.id))
				assetBundleDonwloadProggress.Add (_data.id, 0);
			Debug.Log ("<color=yellow>Begin fetch asset bundle " + _data.filename + " from local</color>");

			var progress = new ScheduledNotifier<float> ();
			progress.Subscribe (x => {
				assetBundleDonwloadProggress [_data.id] = x * 100;
			});

			string path = "file://" + Application.dataPath + "/AssetBundles/" + _data.filename;
			Debug.LogError (path);
			ObservableWWW.LoadFromCacheOrDownload (path, _data.version, progress).Subscribe (_bundle => {
				FinnishFetchLocal (_bundle, _data);
			}, _err => {
				// Failures are only logged. Progress is not set to -1 here.
				Debug.Log ("<color=red>" + _err + "</color>");
			});
		}
	}

	/// <summary>
	/// Same steps as FinnishFetch, except that the dataset is not saved through DataManager.
	/// </summary>
	private void FinnishFetchLocal (AssetBundle _bundle, KM_DATASET_MODEL _data)
	{
		assetDictionary.Add (_data.id, _bundle);
		Debug.LogWarning ("[ASSET BUNDLE FETCHER] FINISH FETCH LOCAL : " + GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH (_data.id));
		TextAsset targetFile = (TextAsset)_bundle.LoadAsset (GameParam.ASSETBUNDLE_CONTENT_DB_FILE_PATH (_data.id));
		List<KM_ASSET_MODEL> assetModels = JsonConvert.DeserializeObject<List<KM_ASSET_MODEL>> (targetFile.text);
		if (!assetModelListDictionary.ContainsKey (_data.id)) {
			assetModelListDictionary.Add (_data.id, assetModels);
		}
		Debug.Log ("<color=light green>Downloaded assetbunle " + _data.filename + "</color>");

		DataManager.Instance.LoadSubtitleContent (_data.id);
	}
	#endregion

	/// <summary>
	/// Returns an empty dictionary for an unknown key. Each entry's key is
	/// "&lt;id&gt;-&lt;imagetarget&gt;": for example, id "abc" and imagetarget "cover" give
	/// "abc-cover", which ImageTargetDatasetLoader compares with the names of renamed trackable
	/// objects.
	/// </summary>
	public Dictionary<string, GameObject> GetPrefabs (string _key)
	{
		Dictionary<string, GameObject> container = new Dictionary<string, GameObject> ();
		if (assetModelListDictionary.ContainsKey (_key)) {
			for (int x = 0; x < assetModelListDictionary [_key].Count; x++) {
				Debug.Log ("<color=green>Adding " + assetModelListDictionary [_key] [x].imagetarget + "</color>");
				Debug.Log ("<color=red>assetDirectory : " + GameParam.ASSETBUNDLE_PREFAB_FOLDER_PATH (_key, assetModelListDictionary [_key] [x].prefabname) + "</color>");
				Debug.Log ("<color=red>assetDictionary : " + assetDictionary [_key].Contains (GameParam.ASSETBUNDLE_PREFAB_FOLDER_PATH (_key, assetModelListDictionary [_key] [x].prefabname)) + "</color>");
				// Needs the bundle for _key in assetDictionary. After UnloadAllAssetBundle the
				// model list is still present, but this lookup throws.
				GameObject item = (GameObject)assetDictionary [_key].LoadAsset (GameParam.ASSETBUNDLE_PREFAB_FOLDER_PATH (_key, assetModelListDictionary [_key] [x].prefabname));
				SetTrackableEventScipts (item, assetModelListDictionary [_key] [x], _key);
				Debug.Log ("<color=green>Added " + _key + "-" + assetModelListDictionary [_key] [x].imagetarget + " to prefabs</color>");
				// Two models with the same imagetarget would make Add throw.
				container.Add (_key + "-" + assetModelListDictionary [_key] [x].imagetarget, item);
			}
		}
		return container;
	}

	void SetTrackableEventScipts (GameObject _obj, KM_ASSET_MODEL _db, string _key)
	{
		// The animator handler marks an object as already set up, so repeat calls do not stack the
		// three handlers.
		if (_obj.GetComponent<TrackableAnimatorHandler> () == null) {
			(_obj.AddComponent<TrackableAnimatorHandler> ()).Init ();
			(_obj.AddComponent<TrackableAudioHandler> ()).Init (GetAudio (_key, _db.engaudiofilename), GetAudio (_key, _db.indaudiofilename));
			(_obj.AddComponent<TrackableSubtitleHandler> ()).Init (GetArabSubs (_key, _db));
		}
	}

	public void UnloadAllAssetBundle (Action _callback = null)
	{
		// Keys are copied to an array first, because removing entries from a dictionary while
		// enumerating its Keys throws.
		var akey = assetDictionary.Keys.ToArray ();
		for (int x = 0; x < akey.Length; x++) {
			// Unload(false) frees the bundle but keeps assets already loaded from it, so prefab
			// instances created from it remain.
			assetDictionary [akey [x]].Unload (false);
			assetDictionary.Remove (akey [x]);
		}
		// The callback runs synchronously, after every bundle has been removed.
		if (_callback != null)
			_callback ();
	}

	public string LoadSubtitle (string _key)
	{
		return assetDictionary [_key].LoadAsset<TextAsset> (GameParam.ASSETBUNDLE_SUBTITLE_FILE_PATH (_key)).text;
	}

	List<Sprite> GetArabSubs (string _key, KM_ASSET_MODEL _db)
	{
		List<Sprite> _containerArab = new List<Sprite> ();
		// Loads sprites at indices 0 to arabsubtitlecount - 1. A count of 3 loads indices 0, 1 and
		// 2, and a count of 0 returns an empty list.
		for (int x = 0; x < _db.arabsubtitlecount; x++) {
			_containerArab.Add (assetDictionary [_key].LoadAsset<Sprite> (GameParam.ASSETBUNDLE_ARAB_SUBTITLE_Folder_PATH (_key, _db.prefabname, x)));
		}
		return _containerArab;
	}

	AudioClip GetAudio (string _key, string _fileName)
	{
		return assetDictionary [_key].LoadAsset<AudioClip> (GameParam.ASSETBUNDLE_AUDIO_FILE_PATH (_key, _fileName));
	}

	/// <summary>
	/// Builds the same "&lt;id&gt;-&lt;imagetarget&gt;" keys as GetPrefabs, each mapped to the
	/// model's subtitleid. Unlike GetPrefabs, it throws for an unknown key.
	/// </summary>
	public Dictionary<string, string> GetSubtitleNames (string _key)
	{
		Dictionary<string, string> dict = new Dictionary<string, string> ();
		for (int x = 0; x < assetModelListDictionary [_key].Count; x++) {
			dict.Add (_key + "-" + assetModelListDictionary [_key] [x].imagetarget, assetModelListDictionary [_key] [x].subtitleid);
		}
		return dict;
	}





}
