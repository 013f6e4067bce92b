// Stand-in for UnityEngine's Debug, Application, SystemInfo, Screen, Caching and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write (string _prefix, object _message)
		{
			Console.WriteLine (_prefix + Regex.Replace (_message + "", "</?color[^>]*>", ""));
		}

		public static void Log (object message) { Write ("", message); }
		public static void LogWarning (object message) { Write ("[Warning] ", message); }
		public static void LogError (object message) { Write ("[Error] ", message); }
		public static void LogException (Exception exception) { Write ("[Exception] ", exception); }
	}

	public static class Application
	{
		public static string dataPath { get; set; } = Path.Combine (Environment.CurrentDirectory, "Assets");
		public static string persistentDataPath { get; set; } = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "Assembly-CSharp");
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static event Action quitting;

		/// <summary>
		/// Only prints the URL, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("[OpenURL] " + url); }

		/// <summary>
		/// Raises quitting and returns, so the process keeps running; Unity's player exits the
		/// application.
		/// </summary>
		public static void Quit ()
		{
			Console.WriteLine ("[Quit]");
			quitting?.Invoke ();
		}

		public static void LoadLevel (string name) { SceneManagement.SceneManager.LoadScene (name); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString (SHA1.HashData (Encoding.UTF8.GetBytes (Environment.MachineName + Environment.UserName))).ToLowerInvariant (); }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 720 by 1280 here, whereas Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Caching
	{
		// The cache folder of one version of a downloaded asset bundle.
		internal static string Folder (string _url, int _version)
		{
			string key = Convert.ToHexString (SHA1.HashData (Encoding.UTF8.GetBytes (_url))).ToLowerInvariant ();
			return Path.Combine (Application.persistentDataPath, "Caching", key, _version.ToString ());
		}

		public static bool IsVersionCached (string url, int version) { return Directory.Exists (Folder (url, version)); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static string active, pending;

		// Host side: what the scene file holds, built in code.
		public static void Register (string _name, Action _builder) { builders [_name] = _builder; }

		public static Scene GetActiveScene () { return new Scene { name = active }; }

		public static void LoadScene (string sceneName)
		{
			if (builders.ContainsKey (sceneName))
				pending = sceneName;
			else
				Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
		}

		internal static void Reset () { active = pending = null; }

		internal static void LoadPending ()
		{
			if (pending == null)
				return;
			active = pending;
			pending = null;
			foreach (var go in Engine.Roots.Where (go => !go.persistent))
				go.DestroyTree ();
			Engine.Build (builders [active]);
		}
	}
}
