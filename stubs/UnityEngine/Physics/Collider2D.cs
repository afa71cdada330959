// Stand-in for the engine's 2D colliders: circles and polygons in the XY plane.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the 2D colliders; each registers when constructed (AddComponent, Instantiate), so later ones are newer.</summary>
	public abstract class Collider2D : Behaviour
	{
		static readonly List<Collider2D> s_All = new List<Collider2D>();

		protected Collider2D() { s_All.Add(this); }

		/// <summary>Colliders, oldest first, that are alive, enabled, active and in the mask.</summary>
		internal static IEnumerable<Collider2D> Live(int _Mask)
		{
			s_All.RemoveAll(c => c == null);
			foreach (Collider2D c in s_All)
				if (c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & _Mask) != 0)
					yield return c;
		}

		public abstract bool OverlapPoint(Vector2 _Point);
		/// <summary>Distance along the unit direction to where the ray enters, or infinity.</summary>
		internal abstract float Cast(Vector2 _Origin, Vector2 _Dir);
	}

	/// <summary>Circle around the object's position; radius grows with the largest scale axis.</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

		public override bool OverlapPoint(Vector2 _Point) => ((Vector2)transform.position - _Point).sqrMagnitude <= WorldRadius * WorldRadius;

		internal override float Cast(Vector2 _Origin, Vector2 _Dir)
		{
			Vector2 o = _Origin - (Vector2)transform.position;
			float r = WorldRadius, b = Vector2.Dot(o, _Dir), disc = b * b - (o.sqrMagnitude - r * r);
			if (disc < 0) return Mathf.Infinity;
			float t = -b - MathF.Sqrt(disc);
			return t >= 0 ? t : Mathf.Infinity;
		}
	}

	/// <summary>Polygon whose points are in the object's local space.</summary>
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		Vector2[] World()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector2[] w = new Vector2[points.Length];
			for (int i = 0; i < w.Length; i++)
				w[i] = t.position + t.rotation * new Vector3(points[i].x * s.x, points[i].y * s.y, 0);
			return w;
		}

		public override bool OverlapPoint(Vector2 _Point)
		{
			Vector2[] w = World();
			bool inside = false;
			for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
				if ((w[i].y > _Point.y) != (w[j].y > _Point.y) && _Point.x < w[j].x + (_Point.y - w[j].y) * (w[i].x - w[j].x) / (w[i].y - w[j].y))
					inside = !inside;
			return inside;
		}

		internal override float Cast(Vector2 _Origin, Vector2 _Dir)
		{
			Vector2[] w = World();
			float best = Mathf.Infinity;
			for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
			{
				// Solve origin + dir * t = w[j] + e * u, 0 <= u <= 1.
				Vector2 e = w[i] - w[j], d = w[j] - _Origin;
				float den = _Dir.x * e.y - _Dir.y * e.x;
				if (den == 0) continue;
				float t = (d.x * e.y - d.y * e.x) / den, u = (d.x * _Dir.y - d.y * _Dir.x) / den;
				if (t >= 0 && u >= 0 && u <= 1 && t < best) best = t;
			}
			return best;
		}
	}
}
