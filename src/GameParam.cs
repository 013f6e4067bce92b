/// <summary>
/// Holds the server address and builds every URL and asset bundle path from it. URLs are
/// concatenated from SERVER_URL on each call, while bundle paths start at Assets/ with the dataset
/// id as the folder.
/// </summary>
public static class GameParam
{
	/// <summary>
	/// This is a static field rather than a const, so the getters below read its current value on
	/// every call; changing it moves every URL.
	/// </summary>
	public static string SERVER_URL = "http://www.cardcompany.example/km/";

	public const string REQUIRE_SPRITE_URL = "requiresprite";

	public static string KM_DATASET_URL { get { return SERVER_URL + "km_dataset.json"; } }

	public static string BANNER_UI_URL { get { return SERVER_URL + "news_banner.json"; } }

	public static string DATASET_ASSETBUNDLE_FOLDER_URL { get { return SERVER_URL + "assetbundles/"; } }

	public static string CARDLIST_TEXTURE_URL (string _id)
	{
		// For id km01 this gives SERVER_URL followed by cardlist/km01_list.png.
		return SERVER_URL + "cardlist/" + _id + "_list.png";
	}

	public static string CARDLIST_ICON_URL (string _id)
	{
		return SERVER_URL + "icons/" + _id + "_icon.png";
	}

	public static string ASSETBUNDLE_CONTENT_DB_FILE_PATH (string _id)
	{
		return "Assets/" + _id + "/Data/content.json";
	}

	public static string ASSETBUNDLE_SUBTITLE_FILE_PATH (string _id)
	{
		return "Assets/" + _id + "/Data/subtitle.json";
	}

	public static string ASSETBUNDLE_PREFAB_FOLDER_PATH (string _id, string _prefabName)
	{
		return "Assets/" + _id + "/Prefabs/" + _prefabName + ".prefab";
	}

	public static string ASSETBUNDLE_ARAB_SUBTITLE_Folder_PATH (string _id, string _prefabName, int _index)
	{
		// The index becomes a decimal file name: id a, prefab b and index 3 give
		// Assets/a/ArabSubtitles/b/3.png.
		return "Assets/" + _id + "/ArabSubtitles/" + _prefabName + "/" + _index + ".png";
	}

	public static string ASSETBUNDLE_AUDIO_FILE_PATH (string _id, string _fileName)
	{
		return "Assets/" + _id + "/Audio/" + _fileName + ".wav";
	}
}
