// Stand-in for UnityEngine's loading and media types: WWW (file:// and http://), WWWForm, asset
// bundles as folders, TextAsset, Sprite, Texture2D (real PNG sizes and encoding), AudioClip,
// AudioSource, Animator and ParticleSystem (state only: nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient ();
		readonly Task<byte[]> download;
		readonly string url;

		public WWW (string url)
		{
			this.url = url;
			if (url.StartsWith ("file://")) {
				string path = new Uri (url).LocalPath;
				download = File.Exists (path) ? Task.FromResult (File.ReadAllBytes (path)) : Task.FromException<byte[]> (new IOException ("Couldn't open file " + path));
			} else
				download = client.GetByteArrayAsync (url);
		}

		public bool isDone { get { return download.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return isDone && error == null ? download.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString (bytes); } }

		public Texture2D texture {
			get {
				var tex = new Texture2D (8, 8) { name = Path.GetFileNameWithoutExtension (new Uri (url).AbsolutePath) };
				LoadImageIntoTexture (tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture (Texture2D tex) { tex.LoadImage (bytes); }
		public void Dispose () { }
	}

	public class WWWForm
	{
		public Dictionary<string, object> fields = new Dictionary<string, object> ();
		public void AddField (string fieldName, string value) { fields [fieldName] = value; }
		/// <summary>
		/// The file name and MIME type are ignored and only the bytes are kept, unlike Unity's
		/// WWWForm, which sends them with the data.
		/// </summary>
		public void AddBinaryData (string fieldName, byte[] contents, string fileName, string mimeType = null) { fields [fieldName] = contents; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public enum TextureFormat { RGB24 = 3, DXT1 = 10 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public Texture2D (int width, int height, TextureFormat textureFormat, bool mipChain) : this (width, height) { }

		// Reads the size from a PNG header; other data leaves the texture as it is.
		public bool LoadImage (byte[] data)
		{
			if (data.Length < 24 || data [1] != 'P' || data [2] != 'N' || data [3] != 'G')
				return false;
			width = data [16] << 24 | data [17] << 16 | data [18] << 8 | data [19];
			height = data [20] << 24 | data [21] << 16 | data [22] << 8 | data [23];
			return true;
		}

		/// <summary>
		/// ReadPixels and Apply do nothing here; in Unity they copy pixels from the screen and
		/// upload the texture to the GPU.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }

		// A blank RGB image of the texture's size.
		public byte[] EncodeToPNG ()
		{
			var raw = new byte [(width * 3 + 1) * height];
			var compressed = new MemoryStream ();
			using (var z = new ZLibStream (compressed, CompressionLevel.Fastest))
				z.Write (raw, 0, raw.Length);
			var png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			for (int i = 0; i < 4; i++) {
				header [i] = (byte)(width >> (24 - 8 * i));
				header [4 + i] = (byte)(height >> (24 - 8 * i));
			}
			header [8] = 8;
			header [9] = 2;
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", compressed.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void Chunk (Stream _png, string _type, byte[] _data)
		{
			var body = Encoding.ASCII.GetBytes (_type).Concat (_data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Write (_png, (uint)_data.Length);
			_png.Write (body);
			Write (_png, ~crc);
		}

		static void Write (Stream _s, uint _v) { _s.Write (new[] { (byte)(_v >> 24), (byte)(_v >> 16), (byte)(_v >> 8), (byte)_v }); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot and pixelsPerUnit arguments are ignored here.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	// An asset bundle is a folder; assets are its files, by path relative to it.
	public class AssetBundle : Object
	{
		static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>> ();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();
		string folder;

		// Host side: what a prefab asset holds, built in code on a blank object named after it.
		public static void RegisterPrefab (string _name, Action<GameObject> _builder) { prefabBuilders [_name] = _builder; }

		internal static AssetBundle LoadFromFolder (string _folder)
		{
			return new AssetBundle { folder = _folder, name = Path.GetFileName (Path.GetDirectoryName (_folder + "/")) };
		}

		string Find (string _path)
		{
			return Directory.GetFiles (folder, "*", SearchOption.AllDirectories)
				.FirstOrDefault (f => string.Equals (Path.GetRelativePath (folder, f).Replace ('\\', '/'), _path, StringComparison.OrdinalIgnoreCase));
		}

		public bool Contains (string name) { return Find (name) != null; }

		public T LoadAsset<T> (string name) where T : Object { return LoadAsset (name, typeof(T)) as T; }
		public Object LoadAsset (string name) { return LoadAsset (name, typeof(Object)); }

		Object LoadAsset (string _name, Type _type)
		{
			string file = Find (_name);
			if (file == null)
				return null;
			string key = file + "|" + _type.Name, asset = Path.GetFileNameWithoutExtension (file);
			if (!loaded.ContainsKey (key)) {
				switch (Path.GetExtension (file).ToLowerInvariant ()) {
				case ".png":
					var tex = new Texture2D (8, 8) { name = asset };
					tex.LoadImage (File.ReadAllBytes (file));
					loaded [key] = _type == typeof(Sprite) ? Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero) : tex;
					break;
				case ".wav":
					loaded [key] = new AudioClip { name = asset };
					break;
				case ".prefab":
					var go = new GameObject (asset);
					go.transform.SetParent (Engine.AssetRoot.transform);
					if (prefabBuilders.TryGetValue (asset, out Action<GameObject> builder))
						builder (go);
					loaded [key] = go;
					break;
				default:
					loaded [key] = new TextAsset { name = asset, text = File.ReadAllText (file) };
					break;
				}
			}
			return loaded [key];
		}

		public void Unload (bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var asset in loaded.Values)
					Destroy (asset);
			loaded.Clear ();
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Unlike Unity, isPlaying stays true after Play until Stop is called, however long the
		/// clip is.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		string state = "";

		public void Play (string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool value) && value; }

		public override string ToString ()
		{
			return "Animator [" + state + "]" + string.Concat (bools.Select (b => " " + b.Key + "=" + b.Value));
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play (bool withChildren = true) { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
}
