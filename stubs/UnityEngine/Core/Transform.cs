// Stand-in for the engine's Transform and RectTransform: local pose, hierarchy, world pose computed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of an object, relative to its parent.</summary>
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Transform() { }

		public override Transform transform => this;
		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = Quaternion.Normalize(value); }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 position
		{
			get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
			set => m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
			set => localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * Quaternion.Normalize(value) : value;
		}
		public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent != null ? m_Parent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return Vector3.Scale(Inv(m_LocalScale), Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition));
		}

		// Inverse scale; a zero axis gives zero instead of infinity.
		static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject != null && gameObject.activeInHierarchy;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_LocalScale = p != null ? Vector3.Scale(scale, Inv(p.lossyScale)) : scale;
			}
			if (gameObject != null && was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}

		public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	/// <summary>Transform of a UI element, with its size and anchored position kept as data.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// A plain field with no link to localPosition; in Unity setting anchoredPosition moves the
		/// transform and the reverse, here the two stay independent.
		/// </summary>
		public Vector2 anchoredPosition;
	}
}
