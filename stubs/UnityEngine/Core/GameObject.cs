// Stand-in for the engine's GameObject: a named node holding components, with active flags that drive the life cycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Scene object: a Transform plus components; SetActive wakes or puts its subtree to sleep.</summary>
	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		Transform m_Transform;

		public int layer;
		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		/// <summary>
		/// Compares the whole name only; Unity's Find also resolves a path with slashes through
		/// parents, which this stub treats as a plain name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform t)
			{
				// A RectTransform takes the place of the plain Transform.
				Transform old = m_Transform;
				t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
				t.m_Parent = old.m_Parent;
				if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
				t.m_Children = old.m_Children;
				foreach (Transform ch in t.m_Children) ch.m_Parent = t;
				old.m_Destroyed = true;
				m_Components[0] = m_Transform = t;
				return t;
			}
			m_Components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t) return t;
			return default;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform ch in m_Transform.m_Children)
				if ((c = ch.gameObject.GetComponentInChildren<T>()) != null) return c;
			return default;
		}
	}
}
