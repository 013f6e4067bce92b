/*
 * Builds the list of card datasets along with each one's list image and icon. Fetch must run
 * first: it loads any dataset dictionary saved in ES2 under KM_DATASET_TAG, then downloads the
 * server list into new_KM_DATASET_MODELs, falling back to the saved dictionary's values if the
 * download reports an error. FetchKMDATASETTexturesAndIcon then walks that list, downloading each
 * id's list image and icon one after another into two private dictionaries that the getters read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class KMDatasetFetcher
{
	public const string KM_DATASET_TAG = "KM_DATASET";

	public List<KM_DATASET_MODEL> new_KM_DATASET_MODELs;
	public Dictionary<string, KM_DATASET_MODEL> local_KM_DATASET_MODEL;
	Dictionary<string, Sprite> cardlistTextures;
	Dictionary<string, Sprite> cardlistIcons;

	public KMDatasetFetcher ()
	{
		new_KM_DATASET_MODELs = new List<KM_DATASET_MODEL> ();
		local_KM_DATASET_MODEL = new Dictionary<string, KM_DATASET_MODEL> ();
		cardlistTextures = new Dictionary<string, Sprite> ();
		cardlistIcons = new Dictionary<string, Sprite> ();
	}

	public IEnumerator Fetch ()
	{
		if (ES2.Exists (KM_DATASET_TAG))
			local_KM_DATASET_MODEL = ES2.Load<Dictionary<string, KM_DATASET_MODEL>> (KM_DATASET_TAG);

		WWW _www = new WWW (GameParam.KM_DATASET_URL);
		yield return _www;

		if (string.IsNullOrEmpty (_www.error)) {
			new_KM_DATASET_MODELs = JsonConvert.DeserializeObject<List<KM_DATASET_MODEL>> (_www.text);
			Debug.Log ("<color=green>Fetched " + new_KM_DATASET_MODELs.Count + " KM datasets from server</color>");
		} else {
			Debug.Log ("<color=red>" + _www.error + "</color> <color=green>Load local dataset</color>");
			// The fallback order is the order in which the dictionary enumerates its values;
			// nothing here writes the downloaded list back to storage.
			new_KM_DATASET_MODELs = local_KM_DATASET_MODEL.Values.ToList ();
		}
	}

	public IEnumerator FetchKMDATASETTexturesAndIcon ()
	{
		for (int x = 0; x < new_KM_DATASET_MODELs.Count; x++) {
			string _id = new_KM_DATASET_MODELs [x].id;
			// Yielding the nested IEnumerator makes Unity run it and wait for it, so the downloads
			// go strictly one after another.
			yield return FetchSprite (GameParam.CARDLIST_TEXTURE_URL (_id), _id, cardlistTextures);
			yield return FetchSprite (GameParam.CARDLIST_ICON_URL (_id), _id, cardlistIcons);
		}
	}

	IEnumerator FetchSprite (string _url, string _id, Dictionary<string, Sprite> _container)
	{
		WWW _www = new WWW (_url);
		yield return _www;

		if (!string.IsNullOrEmpty (_www.error)) {
			Debug.Log ("<color=red>" + _url + " : " + _www.error + "</color>");
			// A failed download is only logged; the loop moves on, and the getter then returns
			// null for that id, or an earlier sprite if one was stored.
			yield break;
		}

		Texture2D _texture = _www.texture;
		// A later download for the same id replaces the sprite; the pivot is the image centre.
		_container [_id] = Sprite.Create (_texture, new Rect (0, 0, _texture.width, _texture.height), new Vector2 (0.5f, 0.5f));
	}

	public Sprite GetCardlistTexture (string _id)
	{
		return cardlistTextures.ContainsKey (_id) ? cardlistTextures [_id] : null;
	}

	public Sprite GetCardlistIcon (string _id)
	{
		return cardlistIcons.ContainsKey (_id) ? cardlistIcons [_id] : null;
	}
}
