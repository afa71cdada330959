// Stand-in for the engine's Mathf and Random.
using System;

namespace UnityEngine
{
	/// <summary>Float math helpers as the engine names them.</summary>
	public static class Mathf
	{
		public const float PI = MathF.PI, Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) => MathF.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Floor(float f) => MathF.Floor(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
	}

	/// <summary>The engine's random source: one seeded generator.</summary>
	public static class Random
	{
		static System.Random s_Rng = new System.Random();
		/// <summary>
		/// The same seed gives a different sequence than Unity's own generator, so seeded values do
		/// not carry over.
		/// </summary>
		public static void InitState(int seed) { s_Rng = new System.Random(seed); }
		/// <summary>0..1, both ends included.</summary>
		public static float value => s_Rng.Next(0x1000001) / (float)0x1000000;
		public static float Range(float min, float max) => min + (max - min) * value;
		/// <summary>min..max-1; min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? s_Rng.Next(min, max) : min;
		/// <summary>Uniform random rotation.</summary>
		public static Quaternion rotation
		{
			get
			{
				float u = (float)s_Rng.NextDouble(), a = 2 * MathF.PI * (float)s_Rng.NextDouble(), b = 2 * MathF.PI * (float)s_Rng.NextDouble();
				float s1 = MathF.Sqrt(1 - u), s2 = MathF.Sqrt(u);
				return new Quaternion(s1 * MathF.Sin(a), s1 * MathF.Cos(a), s2 * MathF.Sin(b), s2 * MathF.Cos(b));
			}
		}
	}
}
