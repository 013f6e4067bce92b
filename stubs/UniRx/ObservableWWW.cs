// Stand-in for UniRx's ObservableWWW: WWW requests as observables, and asset bundles (folders)
// copied into the version cache at a fixed speed, reporting progress.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UniRx
{
	public static class ObservableWWW
	{
		// The stand-in's download speed, so that progress shows over frames.
		const int BytesPerFrame = 32;

		public static IObservable<string> Get (string url)
		{
			return Observable.FromCoroutine<WWW> (observer => Fetch (url, observer)).SelectMany (www => Observable.Create<string> (observer => {
				observer.OnNext (www.text);
				observer.OnCompleted ();
				return Disposable.Empty;
			}), (www, text) => text);
		}

		public static IObservable<WWW> GetWWW (string url) { return Observable.FromCoroutine<WWW> (observer => Fetch (url, observer)); }

		static IEnumerator Fetch (string _url, IObserver<WWW> _observer)
		{
			var www = new WWW (_url);
			yield return www;
			if (www.error != null)
				_observer.OnError (new Exception (www.error + " (" + _url + ")"));
			else {
				_observer.OnNext (www);
				_observer.OnCompleted ();
			}
		}

		public static IObservable<AssetBundle> LoadFromCacheOrDownload (string url, int version, IProgress<float> progress = null)
		{
			return Observable.FromCoroutine<AssetBundle> (observer => Download (url, version, progress, observer));
		}

		static IEnumerator Download (string _url, int _version, IProgress<float> _progress, IObserver<AssetBundle> _observer)
		{
			string cached = Caching.Folder (_url, _version);
			if (!Directory.Exists (cached)) {
				string source = _url.StartsWith ("file://") ? new Uri (_url).LocalPath : null;
				if (source == null || !Directory.Exists (source)) {
					_observer.OnError (new Exception ("Failed to download the asset bundle " + _url));
					yield break;
				}
				string part = cached + ".part";
				var files = Directory.GetFiles (source, "*", SearchOption.AllDirectories);
				float total = Math.Max (1, files.Sum (f => new FileInfo (f).Length)), copied = 0;
				foreach (var file in files) {
					string target = Path.Combine (part, Path.GetRelativePath (source, file));
					Directory.CreateDirectory (Path.GetDirectoryName (target));
					File.Copy (file, target, true);
					copied += new FileInfo (file).Length;
					_progress?.Report (copied / total);
					// Each file holds back one frame per 32 bytes, so a 100-byte file waits 4
					// frames.
					for (long left = new FileInfo (file).Length; left > 0; left -= BytesPerFrame)
						yield return null;
				}
				Directory.Move (part, cached);
			}
			_observer.OnNext (AssetBundle.LoadFromFolder (cached));
			_observer.OnCompleted ();
		}
	}
}
