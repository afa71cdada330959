// Stand-in for the engine's 2D physics queries, RaycastHit2D and LayerMask.

namespace UnityEngine
{
	/// <summary>Ray and point queries over the enabled colliders of active objects.</summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Nearest collider the ray enters within distance; one the origin is in is hit at distance 0. Ties: the newest collider.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D best = default;
			foreach (Collider2D c in Collider2D.Live(layerMask))
			{
				float t = c.OverlapPoint(origin) ? 0f : c.Cast(origin, dir);
				if (t <= distance && t < Mathf.Infinity && (best.collider == null || t <= best.distance))
					best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
			}
			return best;
		}

		/// <summary>The newest collider that contains the point, or null.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			Collider2D found = null;
			foreach (Collider2D c in Collider2D.Live(layerMask))
				if (c.OverlapPoint(point)) found = c;
			return found;
		}
	}

	/// <summary>Result of a Raycast; collider and transform are null on a miss.</summary>
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
	}

	/// <summary>Layer bits and the project's layer names.</summary>
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Planet", "Hole", "Undestructible", "Slow" };
		public int value;

		public static int NameToLayer(string _Name) => System.Array.IndexOf(s_Names, _Name);
		public static int GetMask(params string[] _Names)
		{
			int mask = 0;
			foreach (string n in _Names)
			{
				int l = NameToLayer(n);
				if (l >= 0) mask |= 1 << l;
			}
			return mask;
		}
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}
}
