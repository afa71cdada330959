// Stand-in for the engine's rendering, camera, animation and particle parts: data only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Image asset placeholder.</summary>
	public class Sprite : Object { }

	/// <summary>Named shader colours; "_Color" is the main colour.</summary>
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		internal Renderer m_Owner;

		public Material() { }
		public Material(Material source) { name = source.name; m_Colors = new Dictionary<string, Color>(source.m_Colors); }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => m_Colors[name] = value;
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
	}

	/// <summary>Drawable part; material/materials give this renderer its own copies, as the engine does.</summary>
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public bool enabled = true;
		public int sortingOrder;

		public Material material
		{
			get { if (m_Materials.Length == 0) m_Materials = new[] { new Material() }; return Own(0); }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return m_Materials; }
			set => m_Materials = value;
		}

		Material Own(int i)
		{
			if (m_Materials[i].m_Owner != this) m_Materials[i] = new Material(m_Materials[i]) { m_Owner = this };
			return m_Materials[i];
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Vector2 size = Vector2.one;
		public Sprite sprite;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
		public Vector3 GetPosition(int index) => m_Positions[index];
	}

	/// <summary>3D text: kept as data.</summary>
	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	/// <summary>The scene's camera; main is the first one on an active object.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public static Camera main => FindObjectOfType<Camera>();
	}

	/// <summary>Animation player: keeps the last trigger set.</summary>
	public class Animator : Behaviour
	{
		public string LastTrigger { get; private set; }
		public void SetTrigger(string name) => LastTrigger = name;
	}

	/// <summary>Particle emitter: play state and start colour only.</summary>
	public class ParticleSystem : Component
	{
		MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public Color startColor { get => m_StartColor.color; set => m_StartColor = new MinMaxGradient(value); }
		public MainModule main => new MainModule { m_System = this };

		public struct MainModule
		{
			internal ParticleSystem m_System;
			public MinMaxGradient startColor { get => m_System.m_StartColor; set => m_System.m_StartColor = value; }
		}

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}

	/// <summary>Editor drawing: does nothing here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
