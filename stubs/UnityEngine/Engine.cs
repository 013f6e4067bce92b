// Stand-in for the Unity player loop: life-cycle messages, Start/Update, coroutines, frames and
// time. The host (the player, tests) drives it with Frame(); Unity does this natively.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static int suspended;
		static List<Behaviour> toStart = new List<Behaviour> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static GameObject assetRoot;

		// Inactive, persistent holder of the prefabs that asset bundles load.
		public static GameObject AssetRoot {
			get {
				if (assetRoot == null) {
					assetRoot = new GameObject ("Assets");
					assetRoot.activeSelf = false;
					assetRoot.persistent = true;
				}
				return assetRoot;
			}
		}

		public static IEnumerable<GameObject> Roots { get { return objects.Where (go => go.transform.parent == null).ToList (); } }

		public static void Reset ()
		{
			foreach (var go in Roots)
				go.DestroyTree ();
			objects.Clear ();
			toStart.Clear ();
			coroutines.Clear ();
			assetRoot = null;
			suspended = 0;
			Time.time = 0;
			Input.keysUp.Clear ();
			SceneManagement.SceneManager.Reset ();
		}

		// Builds objects without life-cycle calls, then wakes every root, as a scene loads in Unity.
		public static void Build (Action _builder)
		{
			suspended++;
			try {
				_builder ();
			} finally {
				suspended--;
			}
			foreach (var go in Roots)
				Refresh (go);
		}

		public static void Frame ()
		{
			SceneManagement.SceneManager.LoadPending ();
			while (toStart.Count > 0) {
				var batch = toStart.ToList ();
				toStart.Clear ();
				foreach (var b in batch)
					if (b.live && !b.started) {
						b.started = true;
						Message (b, "Start");
					}
			}
			foreach (var b in objects.ToList ().SelectMany (go => go.components.OfType<Behaviour> ().ToList ()))
				if (b.live && b.started)
					Message (b, "Update");
			foreach (var c in coroutines.ToList ())
				if (!c.done && c.Ready ())
					c.Step ();
			coroutines.RemoveAll (c => c.done);
			Input.keysUp.Clear ();
			Time.time += Time.deltaTime;
		}

		// Brings the behaviours under _go in line with their active state (Awake, OnEnable, OnDisable).
		internal static void Refresh (GameObject _go)
		{
			if (suspended > 0 || _go == null)
				return;
			foreach (var b in _go.components.OfType<Behaviour> ().ToList ()) {
				bool on = !b.destroyed && _go.activeInHierarchy && b.enabled;
				// Unity calls Awake on a disabled behaviour of an active object; here Awake waits
				// until the behaviour is also enabled.
				if (on && !b.awoken) {
					b.awoken = true;
					Message (b, "Awake");
					on = !b.destroyed && _go.activeInHierarchy && b.enabled;
				}
				if (on && !b.live) {
					b.live = true;
					Message (b, "OnEnable");
					if (!b.started)
						toStart.Add (b);
				} else if (!on && b.live) {
					b.live = false;
					StopCoroutines (b);
					Message (b, "OnDisable");
				}
			}
			foreach (Transform child in _go.transform.Cast<Transform> ().ToList ())
				Refresh (child.gameObject);
		}

		internal static void Detach (Component _c)
		{
			if (_c is Behaviour b) {
				if (b.live) {
					b.live = false;
					StopCoroutines (b);
					Message (b, "OnDisable");
				}
				if (b.awoken)
					Message (b, "OnDestroy");
			}
			_c.destroyed = true;
		}

		static void Message (Behaviour _b, string _name)
		{
			var method = FindMethod (_b.GetType (), _name);
			if (method != null && Call (_b, method) is IEnumerator routine && _b is MonoBehaviour mb)
				mb.StartCoroutine (routine);
		}

		internal static MethodInfo FindMethod (Type _type, string _name)
		{
			if (!methods.TryGetValue ((_type, _name), out MethodInfo found)) {
				for (Type t = _type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethod (_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods [(_type, _name)] = found;
			}
			return found;
		}

		internal static object Call (object _target, MethodInfo _method)
		{
			try {
				return _method.Invoke (_target, null);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		public static Coroutine StartCoroutine (IEnumerator _routine, MonoBehaviour _owner = null)
		{
			var c = new Coroutine (_routine, _owner);
			coroutines.Add (c);
			c.Step ();
			return c;
		}

		public static void StopCoroutine (Coroutine _c)
		{
			if (_c != null)
				_c.done = true;
		}

		internal static void StopCoroutines (Behaviour _owner)
		{
			foreach (var c in coroutines)
				if (c.owner == _owner)
					c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		object waitingFor;
		float resumeAt;

		internal Coroutine (IEnumerator _routine, MonoBehaviour _owner)
		{
			owner = _owner;
			stack.Push (_routine);
		}

		internal bool Ready ()
		{
			switch (waitingFor) {
			case Coroutine c: return c.done;
			case CustomYieldInstruction y: return !y.keepWaiting;
			default: return Time.time >= resumeAt;
			}
		}

		internal void Step ()
		{
			while (!done && stack.Count > 0) {
				bool more;
				try {
					more = stack.Peek ().MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					done = true;
					return;
				}
				if (!more) {
					stack.Pop ();
					continue;
				}
				waitingFor = stack.Peek ().Current;
				// Any yield other than WaitForSeconds resumes after one deltaTime, so
				// WaitForEndOfFrame resumes in the next frame rather than at the end of the
				// current one as in Unity.
				resumeAt = Time.time + ((waitingFor as WaitForSeconds)?.seconds ?? Time.deltaTime);
				if (waitingFor is IEnumerator nested && !(waitingFor is CustomYieldInstruction))
					stack.Push (nested);
				else
					return;
			}
			done = true;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime (float time) { until = Time.time + time; }
		/// <summary>
		/// Counts Time.time, which only Frame advances, rather than real time as Unity does.
		/// </summary>
		public override bool keepWaiting { get { return Time.time < until; } }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 s per frame, where Unity measures the real frame time.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();

		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains (key); }

		// Host side: the key is released during the next frame.
		public static void Release (KeyCode key) { keysUp.Add (key); }
	}
}
