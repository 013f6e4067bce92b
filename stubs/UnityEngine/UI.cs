// Stand-in for UnityEngine.UI and UnityEngine.Events: the uGUI components' state and events
// (nothing is drawn; the host clicks buttons and types into input fields).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveAllListeners () { listeners.Clear (); }

		/// <summary>
		/// Calls only listeners added in code, while Unity also runs the persistent listeners set
		/// up in the Inspector.
		/// </summary>
		public void Invoke ()
		{
			foreach (var call in listeners.ToArray ())
				call ();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }
		public void RemoveAllListeners () { listeners.Clear (); }

		public void Invoke (T0 arg0)
		{
			foreach (var call in listeners.ToArray ())
				call (arg0);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent (typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize ()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2 (sprite.rect.width, sprite.rect.height);
		}
	}

	[RequireComponent (typeof(Image))]
	public class Button : UIBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public Image image { get { return GetComponent<Image> (); } }
	}

	public class InputField : UIBehaviour
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		public OnChangeEvent onValueChanged = new OnChangeEvent ();

		public string text {
			get { return m_Text; }
			set {
				if (m_Text == value)
					return;
				m_Text = value;
				onValueChanged.Invoke (value);
			}
		}
	}

	public class ScrollRect : UIBehaviour { }
}
