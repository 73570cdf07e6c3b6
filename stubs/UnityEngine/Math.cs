// Stand-in for the Unity engine (not the engine): the math types the game calls, with the engine's conventions.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	}

	public struct Vector2Int {
		public int x, y;
		public Vector2Int(int x, int y) { this.x = x; this.y = y; }
	}

	public struct Vector3Int {
		public int x, y, z;
		public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		/// <summary>
		/// A zero vector comes back with NaN parts here, since System.Numerics divides by its
		/// length; Unity returns the zero vector for very short vectors.
		/// </summary>
		public Vector3 normalized { get { return Of(N.Vector3.Normalize(Num)); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return Of(N.Vector3.Cross(a.Num, b.Num)); }
		public static float Angle(Vector3 a, Vector3 b) {
			float d = a.Num.Length() * b.Num.Length();
			return d < 1e-15f ? 0 : MathF.Acos(Mathf.Clamp(N.Vector3.Dot(a.Num, b.Num) / d, -1, 1)) * 180 / Mathf.PI;
		}
		internal N.Vector3 Num { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 Of(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color operator *(Color c, float f) { return new Color(c.r * f, c.g * f, c.b * f, c.a * f); }
		public static Color Lerp(Color c, Color d, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;
		// Z, then X, then Y, as the engine turns; Y 90 takes forward to right.
		public static Quaternion Euler(Vector3 e) {
			float r = Mathf.PI / 180;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(e.y * r, e.x * r, e.z * r) };
		}
		public static Vector3 operator *(Quaternion r, Vector3 v) { return Vector3.Of(N.Vector3.Transform(v.Num, r.q)); }
	}

	public struct Matrix4x4 {
		internal N.Matrix4x4 m;
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Pow(float f, float p) { return MathF.Pow(f, p); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		/// <summary>
		/// Throws when min exceeds max, as Math.Clamp does; Unity's Clamp returns one of the bounds
		/// instead.
		/// </summary>
		public static float Clamp(float f, float min, float max) { return Math.Clamp(f, min, max); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		// 2D gradient noise: hashed unit gradients at the lattice, blended with the quintic fade.
		public static float PerlinNoise(float x, float y) {
			// The values differ from Unity's noise at the same point, and are clamped to 0 to 1,
			// where Unity's may fall slightly outside that range.
			int ix = (int)MathF.Floor(x), iy = (int)MathF.Floor(y);
			float fx = x - ix, fy = y - iy;
			float u = Fade(fx), v = Fade(fy);
			float a = Grad(ix, iy, fx, fy) + (Grad(ix + 1, iy, fx - 1, fy) - Grad(ix, iy, fx, fy)) * u;
			float b = Grad(ix, iy + 1, fx, fy - 1) + (Grad(ix + 1, iy + 1, fx - 1, fy - 1) - Grad(ix, iy + 1, fx, fy - 1)) * u;
			return Clamp(0.5f + (a + (b - a) * v) * 0.7071f, 0, 1);
		}
		static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
		static float Grad(int ix, int iy, float dx, float dy) {
			uint h = (uint)(ix * 374761393 + iy * 668265263);
			h = (h ^ (h >> 13)) * 1274126177;
			float angle = (h >> 16) * (2 * PI / 65536);
			return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		// Max-exclusive; with max below min the result lies between the two.
		public static int Range(int min, int max) { return min <= max ? rng.Next(min, max) : rng.Next(max + 1, min + 1); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
