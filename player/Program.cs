// The start: does what the Unity player and the scenes' saved data do. It builds the scenes in code
// (Scenes.cs), runs frames, and takes typed commands in place of touches and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
	public static void Main (string[] args)
	{
		// The server URL is the argument after --server; a --server given as the last argument
		// gives null, and Start then falls back to the stubs/server folder.
		int server = Array.IndexOf (args, "--server");
		Host.Start (args.Contains ("legacy"), server >= 0 && server + 1 < args.Length ? args [server + 1] : null);
		string line;
		// Commands are read until the quit flag is set, either by the quit command or by
		// Application.quitting, or until standard input ends; Stop then resets the engine.
		while (!Host.quit && (line = Console.ReadLine ()) != null)
			Host.Run (line);
		Host.Stop ();
	}
}

/// <summary>
/// The shared state is the quit flag and the numbered buttons from the last printed screen, which a
/// "click NUMBER" command looks up.
/// </summary>
public static class Host
{
	const int FramesPerSecond = 30;
	public static bool quit;
	static List<Button> buttons = new List<Button> ();

	/// <summary>
	/// Walks up from the build folder to the first ancestor that contains stubs/server, and treats
	/// that folder as the root for both the server files and Assets.
	/// </summary>
	public static string RepoRoot {
		get {
			var dir = new DirectoryInfo (AppContext.BaseDirectory);
			while (!Directory.Exists (Path.Combine (dir.FullName, "stubs", "server")))
				dir = dir.Parent;
			return dir.FullName;
		}
	}

	public static void Start (bool _legacy, string _serverUrl = null)
	{
		quit = false;
		// The engine and the tracker are reset first, so a second Start in the same process, as
		// the tests do, begins with no scenes and a stopped camera.
		Engine.Reset ();
		TrackerManager.Instance.GetTracker<ObjectTracker> ().Stop ();
		GameParam.SERVER_URL = _serverUrl ?? new Uri (Path.Combine (RepoRoot, "stubs", "server") + "/").AbsoluteUri;
		Application.dataPath = Path.Combine (RepoRoot, "Assets");
		// Removing the handler before adding it keeps exactly one OnQuit subscription however many
		// times Start runs.
		Application.quitting -= OnQuit;
		Application.quitting += OnQuit;
		Scenes.Register (_legacy);
		SceneManager.LoadScene ("Init");
		// One second of frames lets Init start up before the first screen is printed.
		Wait (1);
	}

	static void OnQuit () { quit = true; }

	public static void Stop () { Engine.Reset (); }

	public static void Wait (float _seconds)
	{
		Frames (_seconds);
		PrintScreen ();
	}

	/// <summary>
	/// Runs _seconds times 30 frames, rounding a fraction up: 2.5 seconds runs 75 frames, and zero
	/// or a negative value runs none.
	/// </summary>
	static void Frames (float _seconds)
	{
		for (int i = 0; i < _seconds * FramesPerSecond; i++)
			Engine.Frame ();
	}

	public static void Run (string _line)
	{
		// The first word is the command and the rest is its argument; words splits the argument
		// once more for commands that take a name followed by text.
		var parts = _line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return;
		string arg = parts.Length > 1 ? parts [1] : "";
		var words = arg.Split (' ', 2);
		try {
			switch (parts [0]) {
			case "click": Click (arg); break;
			// "type NAME" with no text clears the field.
			case "type": Find<InputField> (words [0]).text = words.Length > 1 ? words [1] : ""; break;
			// A key name that is not a KeyCode makes Enum.Parse throw ArgumentException, which the
			// filter below reports.
			case "key": Input.Release ((KeyCode)Enum.Parse (typeof(KeyCode), arg)); break;
			case "detect": Track (arg, TrackableBehaviour.Status.TRACKED); break;
			case "lose": Track (arg, TrackableBehaviour.Status.NOT_FOUND); break;
			// When no method name is given, words[1] throws IndexOutOfRangeException, which is
			// reported below.
			case "send": Find<Transform> (words [0]).gameObject.SendMessage (words [1]); break;
			case "push": Push (arg, false); break;
			case "push-open": Push (arg, true); break;
			// One second is subtracted because Run's closing Wait(1) adds it back: "wait 3" runs
			// 60 frames here plus 30 in Wait.
			case "wait": Frames (float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture) - 1); break;
			// "tree" includes inactive objects and returns early, so no frames pass and no screen
			// is printed.
			case "tree": PrintTree (Find<Transform> (arg, true), ""); return;
			case "quit": quit = true; return;
			default: Console.WriteLine ("Commands: click NAME|NUMBER, type NAME TEXT, key Escape, detect TARGET, lose TARGET, send NAME METHOD, push TEXT, push-open TEXT, wait SECONDS, tree NAME, quit"); return;
			}
		} catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException || e is ArgumentException || e is FormatException) {
			Console.WriteLine ("! " + e.Message);
			return;
		}
		// Every command that reaches this point advances one second and prints the screen.
		Wait (1);
	}

	static void Click (string _name)
	{
		// A number from 1 up to the count of buttons on the last printed screen picks that button;
		// 0, a number out of range, or any other text is looked up as a name.
		var button = int.TryParse (_name, out int number) && number > 0 && number <= buttons.Count ? buttons [number - 1] : Find<Button> (_name);
		try {
			// An exception thrown by a click handler is logged, so the frames that follow still
			// run.
			button.onClick.Invoke ();
		} catch (Exception e) {
			Debug.LogException (e);
		}
	}

	static void Track (string _target, TrackableBehaviour.Status _status)
	{
		// A target can be detected or lost only while the object tracker is running, which is the
		// state CameraDevice.IsActive reports.
		if (!CameraDevice.Instance.IsActive ())
			throw new InvalidOperationException ("the camera is not running");
		var found = TrackerManager.Instance.GetStateManager ().GetTrackableBehaviours ().FirstOrDefault (tb => tb.TrackableName == _target);
		if (found == null)
			throw new InvalidOperationException ("no image target " + _target);
		found.OnTrackerUpdate (_status);
	}

	// push TEXT [key=value ...]: the words with '=' are the notification's additional data.
	static void Push (string _text, bool _opened)
	{
		var words = _text.Split (' ');
		// Each word is split at its first '=': "id=7" gives id → "7" and "a=b=c" gives a → "b=c".
		// A key given twice makes ToDictionary throw ArgumentException, which Run reports.
		var data = words.Where (w => w.Contains ('=')).ToDictionary (w => w.Split ('=') [0], w => (object)w.Split ('=', 2) [1]);
		// The remaining words are joined into the message. With no key=value words the data passed
		// on is null, not an empty dictionary.
		OneSignal.Deliver (string.Join (" ", words.Where (w => !w.Contains ('='))), data.Count > 0 ? data : null, _opened);
	}

	/// <summary>
	/// Joins names from the scene root down, for example InitCanvas/notificationButton.
	/// </summary>
	static string PathOf (Transform _t) { return _t.parent == null ? _t.name : PathOf (_t.parent) + "/" + _t.name; }

	static IEnumerable<GameObject> All (bool _includeInactive)
	{
		// Objects under Engine.AssetRoot are left out, so loaded assets never appear on screen or
		// match a Find.
		return Engine.Roots.Where (go => go != Engine.AssetRoot).SelectMany (go => go.GetComponentsInChildren<Transform> (_includeInactive)).Select (t => t.gameObject);
	}

	// An object by its name or the end of its path, active unless _includeInactive.
	static T Find<T> (string _name, bool _includeInactive = false)
	{
		foreach (var go in All (_includeInactive)) {
			string path = PathOf (go.transform);
			// The end of the path must match at a '/' boundary, so "closeButton" matches
			// "aboutUs/closeButton" but not "xcloseButton". The first match wins, and giving a
			// longer path such as "mainMenu/orderButton" chooses between objects that share a
			// name.
			if ((path == _name || path.EndsWith ("/" + _name)) && go.GetComponent<T> () != null)
				return go.GetComponent<T> ();
		}
		// Run catches this InvalidOperationException and prints its message.
		throw new InvalidOperationException ("no " + (_includeInactive ? "" : "active ") + typeof(T).Name + " " + _name);
	}

	public static void PrintScreen ()
	{
		// Nothing is printed once quit is set, so the last command's output ends before the quit
		// screen.
		if (quit)
			return;
		Console.WriteLine ("== " + SceneManager.GetActiveScene ().name + " ==");
		// The button list is rebuilt on every print, so numbers always refer to the latest screen
		// and count from 1 in the order of All.
		buttons.Clear ();
		foreach (var go in All (false)) {
			// Labels show only the parent's name and the object's own name, not the full path.
			string label = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
			if (go.GetComponent<Button> () != null) {
				buttons.Add (go.GetComponent<Button> ());
				Console.WriteLine ("  [" + buttons.Count + "] " + label + (go.GetComponent<Image> () != null && go.GetComponent<Image> ().sprite != null ? " (" + SpriteName (go.GetComponent<Image> ().sprite) + ")" : ""));
			} else if (go.GetComponent<Image> () != null && go.GetComponent<Image> ().sprite != null)
				Console.WriteLine ("  image " + label + ": " + SpriteName (go.GetComponent<Image> ().sprite));
			if (go.GetComponent<Text> () != null && go.GetComponent<Text> ().text != "")
				Console.WriteLine ("  text " + label + ": " + go.GetComponent<Text> ().text.Replace ("\n", " | "));
			if (go.GetComponent<InputField> () != null)
				Console.WriteLine ("  input " + label + ": \"" + go.GetComponent<InputField> ().text + "\"");
			if (go.GetComponent<AudioSource> () != null && go.GetComponent<AudioSource> ().isPlaying)
				Console.WriteLine ("  audio " + label + ": " + go.GetComponent<AudioSource> ().clip.name);
		}
	}

	static string SpriteName (Sprite _sprite)
	{
		// A sprite without a name prints its texture size instead, for example 720x1280 for a
		// screenshot.
		return _sprite.name ?? _sprite.texture.width + "x" + _sprite.texture.height;
	}

	static void PrintTree (Transform _t, string _indent)
	{
		// Besides its name, each line shows the local position, an "(inactive)" mark, any
		// Animator's own text and whether a particle system is playing; children are printed below
		// it with two more spaces of indent.
		var extra = _t.gameObject.GetComponents<Component> ().Where (c => c is Animator || c is ParticleSystem).Select (c => c is ParticleSystem p ? "particles" + (p.isPlaying ? " playing" : "") : c.ToString ());
		Console.WriteLine (_indent + _t.name + " " + _t.localPosition + (_t.gameObject.activeSelf ? "" : " (inactive)") + string.Concat (extra.Select (e => ", " + e)));
		foreach (Transform child in _t)
			PrintTree (child, _indent + "  ");
	}
}
