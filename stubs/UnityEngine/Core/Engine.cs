// Stand-in for the engine's player loop: frames, life-cycle messages, coroutines and deferred destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs the world: Step one frame, Quit, Clear between tests.</summary>
	public static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_Pending = new List<Object>();
		static List<(Object obj, double due)> s_Timed = new List<(Object, double)>();
		static double s_Time;
		static int s_Frame;

		/// <summary>
		/// FixedUpdate, LateUpdate and collision messages are never sent, unlike Unity, so methods
		/// with those names never run here.
		/// </summary>
		enum Msg { Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit }
		static Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			s_Frame++;
			s_Time += dt;
			Time.deltaTime = dt;
			Time.time = (float)s_Time;
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in s_Live.ToArray())
					if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
					{
						b.m_Started = any = true;
						Send(b, Msg.Start);
					}
			}
			foreach (MonoBehaviour b in s_Live.ToArray())
				if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Send(b, Msg.Update);
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && s_Frame > c.m_Frame && s_Time + 1e-5 >= c.m_Due) Resume(c);
			s_Coroutines.RemoveAll(c => c.m_Done);
			foreach (var t in s_Timed.ToArray())
				if (s_Time + 1e-5 >= t.due)
				{
					s_Timed.Remove(t);
					s_Pending.Add(t.obj);
				}
			while (s_Pending.Count > 0)
			{
				Object[] list = s_Pending.ToArray();
				s_Pending.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		/// <summary>The player quits: OnApplicationQuit on every live script.</summary>
		public static void Quit()
		{
			// Only OnApplicationQuit is sent. Unity then also tears the scene down, sending
			// OnDisable and OnDestroy.
			foreach (MonoBehaviour b in s_Live.ToArray())
				if (!b.m_Destroyed) Send(b, Msg.OnApplicationQuit);
		}

		/// <summary>Drops the whole world without messages and resets the clock.</summary>
		public static void Clear()
		{
			foreach (GameObject go in s_Objects) MarkDestroyed(go);
			s_Objects.Clear(); s_Live.Clear(); s_Coroutines.Clear(); s_Pending.Clear(); s_Timed.Clear();
			s_Time = 0; s_Frame = 0;
			Time.time = Time.deltaTime = 0;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (t > 0) s_Timed.Add((obj, s_Time + t));
			else s_Pending.Add(obj);
		}

		static void DestroyNow(Object o)
		{
			if (o == null) return;
			// A Transform falls through to the last branch and is only flagged as destroyed. Unity
			// refuses to destroy a Transform and logs an error.
			if (o is GameObject g)
			{
				var list = new List<GameObject>();
				Collect(g, list, false);
				var scripts = list.SelectMany(x => x.m_Components).OfType<MonoBehaviour>().ToList();
				foreach (MonoBehaviour b in scripts) { StopAll(b); Sleep(b); }
				foreach (MonoBehaviour b in scripts) if (b.m_Awake) Send(b, Msg.OnDestroy);
				foreach (GameObject x in list)
				{
					MarkDestroyed(x);
					s_Objects.Remove(x);
				}
				foreach (MonoBehaviour b in scripts) s_Live.Remove(b);
				g.transform.m_Parent?.m_Children.Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b)
				{
					StopAll(b);
					Sleep(b);
					if (b.m_Awake) Send(b, Msg.OnDestroy);
					s_Live.Remove(b);
				}
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.m_Destroyed = true;
			foreach (Component c in g.m_Components) c.m_Destroyed = true;
		}

		// g and its subtree; onlyActive skips inactive children and theirs.
		static void Collect(GameObject g, List<GameObject> list, bool onlyActive)
		{
			list.Add(g);
			foreach (Transform ch in g.transform.m_Children.ToArray())
				if (!onlyActive || ch.gameObject.m_ActiveSelf) Collect(ch.gameObject, list, onlyActive);
		}

		// Called when g's activeInHierarchy has changed.
		internal static void ActiveChanged(GameObject g, bool active)
		{
			var list = new List<GameObject>();
			Collect(g, list, true);
			foreach (GameObject x in list)
				foreach (Component c in x.m_Components.ToArray())
					if (c is MonoBehaviour b && !b.m_Destroyed && x.activeInHierarchy == active)
					{
						if (active) Wake(b);
						else { StopAll(b); Sleep(b); }
					}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.m_Awake)
			{
				b.m_Awake = true;
				s_Live.Add(b);
				Send(b, Msg.Awake);
			}
			if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_OnEnabled = true;
				Send(b, Msg.OnEnable);
			}
		}

		internal static void Sleep(MonoBehaviour b)
		{
			if (!b.m_OnEnabled) return;
			b.m_OnEnabled = false;
			Send(b, Msg.OnDisable);
		}

		static void StopAll(MonoBehaviour b)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)b) c.m_Done = true;
		}

		// Runs a routine up to its next yield and notes when it is due again.
		internal static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (!more) { c.m_Done = true; return; }
			c.m_Frame = s_Frame;
			// Any yielded value other than WaitForSeconds, including a nested Coroutine, resumes
			// on the next frame. Unity waits for a nested routine to finish.
			c.m_Due = c.m_Routine.Current is WaitForSeconds w ? s_Time + w.m_Seconds : 0;
		}

		static void Send(MonoBehaviour b, Msg msg)
		{
			Type type = b.GetType();
			if (!s_Messages.TryGetValue(type, out MethodInfo[] methods))
			{
				methods = new MethodInfo[7];
				foreach (Msg m in Enum.GetValues<Msg>())
					for (Type t = type; t != typeof(MonoBehaviour) && methods[(int)m] == null; t = t.BaseType)
						methods[(int)m] = t.GetMethod(m.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_Messages[type] = methods;
			}
			MethodInfo mi = methods[(int)msg];
			if (mi == null) return;
			// A Start that returns IEnumerator is only invoked here, so its body never runs. Unity
			// runs it as a coroutine.
			try { mi.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}

	/// <summary>The frame clock.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
