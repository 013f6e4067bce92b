/*
 * On start, gives the dataset loader the dataset selected in DataManager, together with the
 * prefabs and subtitle names found under that dataset's id.
 */
using UnityEngine;

public class ImageTargetSceneManager : MonoBehaviour
{
	public ImageTargetDatasetLoader imageTargetDatasetLoader = new ImageTargetDatasetLoader ();

	void Start ()
	{
		KM_DATASET_MODEL _data = DataManager.Instance.selectDataContainer;
		AssetBundleFetcher _fetcher = DataManager.Instance.assetBundleFetcher;
		imageTargetDatasetLoader.LoadDataset (_data, _fetcher.GetPrefabs (_data.id), _fetcher.GetSubtitleNames (_data.id));
	}
}
