// Stand-in for Easy Save 2 (ES2): one JSON file per tag in Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class ES2
{
	static string PathOf(string tag)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		return Path.Combine(Application.persistentDataPath, tag + ".json");
	}

	public static bool Exists(string tag)
	{
		return File.Exists(PathOf(tag));
	}

	public static T Load<T>(string tag)
	{
		return JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(tag)));
	}

	public static void Save<T>(T value, string tag)
	{
		File.WriteAllText(PathOf(tag), JsonConvert.SerializeObject(value));
	}
}
