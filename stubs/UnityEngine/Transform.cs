// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and local placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { set { m_LocalRotation = Quaternion.Euler (value.x, value.y, value.z); } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale (parent.localScale, localPosition); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }

		// Keeps the local placement under the new parent.
		public void SetParent (Transform p)
		{
			// Unity's one-argument SetParent and its parent setter keep the world placement
			// instead, so world positions here can differ from Unity's after reparenting.
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null)
				p.children.Add (this);
			Engine.Refresh (gameObject);
		}

		internal Transform ReplaceWith (Transform _other)
		{
			_other.gameObject = gameObject;
			gameObject.components [0] = _other;
			_other.m_LocalPosition = m_LocalPosition;
			_other.m_LocalRotation = m_LocalRotation;
			_other.m_LocalScale = m_LocalScale;
			_other.parentTransform = parentTransform;
			if (parentTransform != null)
				parentTransform.children [parentTransform.children.IndexOf (this)] = _other;
			_other.children = children;
			foreach (var child in children)
				child.parentTransform = _other;
			return _other;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = Vector2.zero;
		public Vector2 anchorMax = Vector2.one;
		public Vector2 sizeDelta = new Vector2 (100, 100);

		/// <summary>
		/// Ignores the anchors and the pivot and centres on sizeDelta alone. Unity also adds the
		/// anchors' span of the parent rect and offsets the rect by the pivot.
		/// </summary>
		public Rect rect { get { return new Rect (-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
