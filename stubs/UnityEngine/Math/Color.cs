// Stand-in for the engine's Color, Gradient, AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
	/// <summary>RGBA colour, components 0..1.</summary>
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		/// <summary>
		/// Exact component match; Unity's Color == also accepts colours a tiny float distance
		/// apart.
		/// </summary>
		public static bool operator ==(Color x, Color y) => x.Equals(y);
		public static bool operator !=(Color x, Color y) => !x.Equals(y);
		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	/// <summary>A colour at a time (0..1) of a Gradient.</summary>
	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color _Color, float _Time) { color = _Color; time = _Time; }
	}

	/// <summary>Colour ramp: linear between keys (alpha taken from the key colours), clamped outside.</summary>
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

		public Color Evaluate(float _Time)
		{
			GradientColorKey[] k = colorKeys;
			if (_Time <= k[0].time) return k[0].color;
			for (int i = 1; i < k.Length; i++)
				if (_Time <= k[i].time)
					return Color.Lerp(k[i - 1].color, k[i].color, (_Time - k[i - 1].time) / (k[i].time - k[i - 1].time));
			return k[k.Length - 1].color;
		}
	}

	/// <summary>A value at a time of an AnimationCurve.</summary>
	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float _Time, float _Value) { time = _Time; value = _Value; }
	}

	/// <summary>Curve of keys: linear between keys, clamped outside.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] _Keys) { keys = _Keys; }
		public static AnimationCurve Linear(float _T0, float _V0, float _T1, float _V1) => new AnimationCurve(new Keyframe(_T0, _V0), new Keyframe(_T1, _V1));

		/// <summary>
		/// Unity interpolates between keys with tangents; this stub has none, so it matches Unity
		/// only on straight segments such as those from Linear.
		/// </summary>
		public float Evaluate(float _Time)
		{
			if (keys.Length == 0) return 0f;
			if (_Time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (_Time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (_Time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
