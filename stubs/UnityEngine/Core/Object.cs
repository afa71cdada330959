// Stand-in for the engine's Object base: null-when-destroyed, Instantiate (deep hierarchy copy), Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed one compares equal to null.</summary>
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		// Truth tests (if (o), o ? a : b, !o) without an implicit bool, so that a script's own Destroy(bool) does not
		// capture Destroy(gameObject).
		public static bool operator true(Object o) => !IsNull(o);
		public static bool operator false(Object o) => IsNull(o);
		public static bool operator !(Object o) => IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && m_Destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is T t && !c.m_Destroyed) return t;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);
		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if (src == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Transform t = copy.transform;
			t.localPosition = position ?? src.transform.position;
			t.localRotation = rotation ?? src.transform.rotation;
			if (src.activeSelf) copy.SetActive(true);
			return map[original];
		}

		// Builds the copy's objects inactive (no messages), filling the original-to-copy map.
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer };
			go.m_ActiveSelf = false;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			if (st.GetType() != t.GetType()) t = (Transform)go.AddComponent(st.GetType());
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (st is RectTransform sr) { var r = (RectTransform)t; r.sizeDelta = sr.sizeDelta; r.anchoredPosition = sr.anchoredPosition; }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.m_Children)
			{
				GameObject cc = CopyTree(ch.gameObject, map);
				cc.m_ActiveSelf = ch.gameObject.m_ActiveSelf;
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
			// Copies every instance field, public or private, declared below MonoBehaviour,
			// Behaviour or Component; Unity's Instantiate copies only serialized fields, so fields
			// Unity would leave at their defaults in a clone are carried over here.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			// Only arrays and List<T> get a new container; other non-engine objects, such as
			// instances of plain serializable classes, are shared by original and copy, whereas
			// Unity gives the clone its own copies of serialized ones.
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) nl.Add(Remap(e, map));
				return nl;
			}
			return v;
		}
	}
}
