// A stand-in for the Unity engine: its value types, with the math that the scripts use.
#pragma warning disable CS0660, CS0661
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Normalize() { float m = System.MathF.Sqrt(Dot(this, this)); this = m > 1e-5f ? this * (1 / m) : zero; }
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static bool operator ==(Vector3 a, Vector3 b) => Dot(a - b, a - b) < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
		internal Num.Vector3 N => new Num.Vector3(x, y, z);
		internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public void Set(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		internal Num.Quaternion N => new Num.Quaternion(x, y, z, w);
		internal static Quaternion From(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		internal Quaternion Inverse => From(Num.Quaternion.Inverse(N));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.N * b.N);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.N, q.N));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => From(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));
		// Unity's order: about Z, then X, then Y
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				return new Vector3(Deg(System.MathF.Asin(Mathf.Clamp(-m12, -1, 1))), Deg(System.MathF.Atan2(m02, m22)), Deg(System.MathF.Atan2(m10, m11)));
			}
		}
		static float Deg(float rad) => (rad / Mathf.Deg2Rad % 360 + 360) % 360;
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		/// <summary>
		/// A zero forward gives NaN here, because Normalize divides by a zero length. Unity instead
		/// logs a warning and returns the identity rotation.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var z = Num.Vector3.Normalize(forward.N);
			var x = Num.Vector3.Cross(up.N, z);
			x = x.LengthSquared() < 1e-10f ? Num.Vector3.UnitX : Num.Vector3.Normalize(x);
			var y = Num.Vector3.Cross(z, x);
			return From(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		Num.Matrix4x4 N => new Num.Matrix4x4(m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		static Matrix4x4 From(Num.Matrix4x4 m) => new Matrix4x4 { m00 = m.M11, m01 = m.M12, m02 = m.M13, m03 = m.M14, m10 = m.M21, m11 = m.M22, m12 = m.M23, m13 = m.M24, m20 = m.M31, m21 = m.M32, m22 = m.M33, m23 = m.M34, m30 = m.M41, m31 = m.M42, m32 = m.M43, m33 = m.M44 };
		public void SetRow(int row, Vector4 v)
		{
			var m = N;
			m[row, 0] = v.x; m[row, 1] = v.y; m[row, 2] = v.z; m[row, 3] = v.w;
			this = From(m);
		}
		// m[row, column], and Unity's column vectors: TRS is the transpose of System.Numerics' S * R * T
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => From(a.N * b.N);
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) =>
			From(Num.Matrix4x4.Transpose(Num.Matrix4x4.CreateScale(s.N) * Num.Matrix4x4.CreateFromQuaternion(q.N) * Num.Matrix4x4.CreateTranslation(pos.N)));
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit { public float distance; }

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			enter = System.MathF.Abs(along) < 1e-6f ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
			return enter > 0;
		}
	}

	public struct Bounds
	{
		public Vector3 min, max;
		public void SetMinMax(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
	}

	public static class Mathf
	{
		public const float Deg2Rad = System.MathF.PI / 180;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Max(float a, float b) => a > b ? a : b;
	}
}
