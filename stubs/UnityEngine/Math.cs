// Stand-in for Unity's engine, not the engine: Vector3, Quaternion, Mathf, Random and Color.
// Unity's conventions: left-handed, Y up, Euler angles applied Z, then X, then Y; the arithmetic is System.Numerics'.
using System;
using Num = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal Num.Vector3 num { get { return new Num.Vector3(x, y, z); } }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return num.Length(); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 Normalize(Vector3 v) {
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return Num.Vector3.Dot(a.num, b.num); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(Num.Vector3.Cross(a.num, b.num)); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Num.Vector3.Lerp(a.num, b.num, Mathf.Clamp01(t))); }

		// Turns the direction by angle and moves the length in a straight line.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			float ma = a.magnitude, mb = b.magnitude;
			float angle = ma < 1e-5f || mb < 1e-5f ? 0 : MathF.Acos(Mathf.Clamp(Dot(a / ma, b / mb), -1, 1));
			if (angle < 1e-4f)
				return Lerp(a, b, t);
			Vector3 axis = Cross(a, b);
			if (axis.magnitude < 1e-5f)
				axis = Cross(a, Mathf.Abs(a.y / ma) < 0.9f ? up : right);
			Vector3 dir = new Quaternion(Num.Quaternion.CreateFromAxisAngle(axis.normalized.num, angle * t)) * (a / ma);
			return dir * (ma + (mb - ma) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Equal when closer than 1e-5, as in Unity.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return num.GetHashCode(); }
		public override string ToString() { return FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})"); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal Quaternion(Num.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
		internal Num.Quaternion num { get { return new Num.Quaternion(x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Z, then X, then Y: the yaw-pitch-roll order of System.Numerics.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		// Each angle in [0, 360).
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = MathF.Asin(Mathf.Clamp(-f.y, -1, 1)), ey, ez;
				if (MathF.Abs(f.y) < 0.9999f) {
					ey = MathF.Atan2(f.x, f.z);
					ez = MathF.Atan2(r.y, u.y);
				}
				else {
					ey = MathF.Atan2(-r.z, r.x);
					ez = 0;
				}
				return new Vector3(degrees(ex), degrees(ey), degrees(ez));
			}
		}

		static float degrees(float radians) {
			float d = radians * Mathf.Rad2Deg % 360;
			if (d <= 0)
				d += 360;
			return d >= 360 ? 0 : d;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A forward whose length is under 1e-5 normalizes to zero and returns identity here
			// without any message, where Unity also logs that the look rotation viewing vector is
			// zero.
			if (f.magnitude < 0.5f)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.magnitude < 1e-5f)
				r = Vector3.Cross(Mathf.Abs(f.z) < 0.9f ? Vector3.forward : Vector3.right, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return new Quaternion(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(
				r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1))));
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
			Vector3 a = from.normalized, b = to.normalized;
			Vector3 axis = Vector3.Cross(a, b);
			float d = Vector3.Dot(a, b);
			if (d < -0.99999f) {
				axis = Vector3.Cross(a, Mathf.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up).normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0);
			}
			return new Quaternion(Num.Quaternion.Normalize(new Num.Quaternion(axis.num, 1 + d)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(Num.Quaternion.Slerp(a.num, b.num, Mathf.Clamp01(t))); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(Num.Quaternion.Lerp(a.num, b.num, Mathf.Clamp01(t))); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(Num.Quaternion.Inverse(q.num)); }

		// a * b turns by b, then by a.
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.num * b.num); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return new Vector3(Num.Vector3.Transform(v.num, q.num)); }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

		public static float Abs(float f) { return MathF.Abs(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>
		/// System.Random draws the numbers here, so a seed gives a different sequence from the one
		/// Unity's generator gives for that seed.
		/// </summary>
		public static void InitState(int seed) { generator = new System.Random(seed); }
		// min inclusive, max exclusive.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}
}
