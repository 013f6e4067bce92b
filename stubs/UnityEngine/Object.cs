// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour: the engine's
// object model with its life cycle (driven by Engine), hierarchy cloning and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed, bNull = ReferenceEquals (b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Only GameObjects and components can be cloned in this stub: any other Object, such as a
		/// ScriptableObject, leaves the source null and the call fails, while Unity clones those
		/// too.
		/// </summary>
		public static T Instantiate<T> (T original, Transform parent = null) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object> ();
			Engine.suspended++;
			GameObject clone = Clone (source, parent, map);
			foreach (var pair in map.ToList ())
				CopyFields (pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			Engine.suspended--;
			Engine.Refresh (clone);
			return (T)map [original];
		}

		static GameObject Clone (GameObject _source, Transform _parent, Dictionary<object, object> _map)
		{
			var go = new GameObject (_source.name);
			go.activeSelf = _source.activeSelf;
			if (_source.transform is RectTransform)
				go.AddComponent<RectTransform> ();
			go.transform.SetParent (_parent);
			_map [_source] = go;
			foreach (var c in _source.components)
				_map [c] = c is Transform ? go.transform : go.Attach ((Component)Activator.CreateInstance (c.GetType (), true));
			foreach (Transform child in _source.transform)
				Clone (child.gameObject, go.transform, _map);
			return go;
		}

		// Copies what Unity serializes: public or [SerializeField] fields of plain, Object, array, list
		// and [Serializable] types; Object references inside the cloned hierarchy are remapped.
		static void CopyFields (object _from, object _to, Dictionary<object, object> _map)
		{
			for (Type t = _from.GetType (); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined (typeof(SerializeField))) || !IsSerializable (f.FieldType))
						continue;
					f.SetValue (_to, CopyValue (f.GetValue (_from), _map));
				}
		}

		static bool IsSerializable (Type _type)
		{
			if (_type.IsArray)
				return IsSerializable (_type.GetElementType ());
			if (_type.IsGenericType)
				return _type.GetGenericTypeDefinition () == typeof(List<>) && IsSerializable (_type.GetGenericArguments () [0]);
			return _type.IsPrimitive || _type.IsEnum || _type == typeof(string) || typeof(Object).IsAssignableFrom (_type)
				|| _type.IsDefined (typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom (_type);
		}

		static object CopyValue (object _value, Dictionary<object, object> _map)
		{
			if (_value == null || _value is string || _value.GetType ().IsValueType)
				return _value;
			if (_value is Object)
				return _map.TryGetValue (_value, out object mapped) ? mapped : _value;
			if (_value is Array array) {
				var copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (CopyValue (array.GetValue (i), _map), i);
				return copy;
			}
			if (_value is IList list) {
				var copy = (IList)Activator.CreateInstance (_value.GetType ());
				foreach (var item in list)
					copy.Add (CopyValue (item, _map));
				return copy;
			}
			var instance = Activator.CreateInstance (_value.GetType (), true);
			CopyFields (_value, instance, _map);
			return instance;
		}

		/// <summary>
		/// A GameObject is destroyed at once here and compares equal to null straight after the
		/// call, unlike Unity, which delays destruction until after the current frame's update.
		/// Objects that are neither GameObjects nor components are ignored.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj is GameObject go)
				go.DestroyTree ();
			else if (obj is Component c && !c.destroyed) {
				c.gameObject.components.Remove (c);
				Engine.Detach (c);
			}
		}

		/// <summary>
		/// In this stub a child object makes its whole root persistent, while Unity supports only
		/// root GameObjects and logs a warning for others.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.persistent = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (var go in Engine.objects.ToList ())
				if (go.activeInHierarchy) {
					if (go is T found)
						return found;
					foreach (var c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.enabled))
							return t;
				}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool persistent;
		string objectName;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			objectName = name;
			activeSelf = true;
			Attach (new Transform ());
			Engine.objects.Add (this);
		}

		public override string name { get { return objectName; } set { objectName = value; } }
		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.Refresh (this);
		}

		internal Component Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (GetComponent (require.type) == null)
					AddComponent (require.type);
			if (type == typeof(RectTransform))
				return transform is RectTransform ? transform : transform.ReplaceWith (new RectTransform ());
			var c = Attach ((Component)Activator.CreateInstance (type, true));
			Engine.Refresh (this);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			return GetComponentsInChildren<T> (includeInactive).FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var found = new List<T> ();
			if (includeInactive || activeInHierarchy) {
				found.AddRange (components.OfType<T> ());
				foreach (Transform child in transform)
					found.AddRange (child.gameObject.GetComponentsInChildren<T> (includeInactive));
			}
			return found.ToArray ();
		}

		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (var c in components.ToList ()) {
				var method = Engine.FindMethod (c.GetType (), methodName);
				if (method != null) {
					received = true;
					Engine.Call (c, method);
				}
			}
			if (!received)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		internal void DestroyTree ()
		{
			if (destroyed)
				return;
			foreach (Transform child in transform.Cast<Transform> ().ToList ())
				child.gameObject.DestroyTree ();
			foreach (var c in components.ToList ())
				Engine.Detach (c);
			transform.SetParent (null);
			destroyed = true;
			Engine.objects.Remove (this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, live, started;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; Engine.Refresh (gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (routine, this); }

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)Engine.Call (this, Engine.FindMethod (GetType (), methodName)));
		}

		public void StopAllCoroutines () { Engine.StopCoroutines (this); }
		public static void print (object message) { Debug.Log (message); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Builds the instance without calling Awake or OnEnable, unlike Unity, which runs both on
		/// a new ScriptableObject.
		/// </summary>
		public static T CreateInstance<T> () where T : ScriptableObject { return Activator.CreateInstance<T> (); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent (Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class CreateAssetMenu : Attribute
	{
		public string menuName;
	}
}
