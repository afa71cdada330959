// Stand-in for the engine's Component, Behaviour, MonoBehaviour and coroutine types.
using System.Collections;

namespace UnityEngine
{
	/// <summary>A part attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public virtual Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b && b.m_Awake && gameObject.activeInHierarchy)
				{
					if (value) Engine.Wake(b);
					else Engine.Sleep(b);
				}
			}
		}
		public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
	}

	/// <summary>Base of game scripts: receives the life-cycle messages by name and runs coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awake, m_OnEnabled, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = this, m_Routine = routine };
			Engine.s_Coroutines.Add(c);
			Engine.Resume(c);
			return c;
		}

		public void StopCoroutine(Coroutine routine) => routine.m_Done = true;
	}

	public class YieldInstruction { }

	/// <summary>A running routine; resumed by the engine loop.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_Frame;
		internal double m_Due;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
