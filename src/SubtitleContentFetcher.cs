/*
 * Caches parsed subtitle data per key. LoadJSON parses DataManager's subtitle JSON into
 * FeatureDatabase entries keyed by id the first time a key is seen. GetSubtitleData looks entries
 * up by key and id. Later calls for a cached key skip parsing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class SubtitleContentFetcher
{

    public Dictionary<string, Dictionary<string, FeatureDatabase>> featureDatabaseDictionary;

    public SubtitleContentFetcher()
    {
        featureDatabaseDictionary = new Dictionary<string, Dictionary<string, FeatureDatabase>>();
    }

    public void LoadJSON(string _key)
    {
        if (!featureDatabaseDictionary.ContainsKey(_key))
        {
            // The key is not passed to GetSubtitle, so whatever subtitle text is current is parsed
            // and cached under _key.
            string _subtitleTextFile = DataManager.Instance.GetSubtitle();
            List<FeatureDatabase> _data = JsonConvert.DeserializeObject<List<FeatureDatabase>>(_subtitleTextFile);
            featureDatabaseDictionary.Add(_key, ConvertSubtitleListToDictionary(_data));
        }

        // Written on every call, including cache hits, as the asset bundle progress value for this
        // key.
        DataManager.Instance.assetBundleFetcher.assetBundleDonwloadProggress[_key] = 999f;
    }



    Dictionary<string, FeatureDatabase> ConvertSubtitleListToDictionary(List<FeatureDatabase> _source)
    {
        Dictionary<string, FeatureDatabase> _res = new Dictionary<string, FeatureDatabase>();

        for (int i = 0; i < _source.Count; i++)
        {
            // Dictionary.Add throws on a duplicate or null id, so one repeated id aborts the whole
            // load for that key.
            _res.Add(_source[i].id, _source[i]);
        }

        return _res;
    }

    public FeatureDatabase GetSubtitleData(string _key, string _subID)
    {
        // Returns null when the key has not been loaded or the id is absent, so callers never see
        // a missing-key exception.
        if(featureDatabaseDictionary.ContainsKey(_key) && featureDatabaseDictionary[_key].ContainsKey(_subID))
        {
            return featureDatabaseDictionary[_key][_subID];
        }
        return null;
    }
}
