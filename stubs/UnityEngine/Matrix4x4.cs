// Stand-in for Unity's Matrix4x4 (UnityEngine): column-major 4x4 matrix (index = row + column * 4).
using System;
namespace UnityEngine
{
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
		float[] ToArray() => new[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 };
		static Matrix4x4 FromArray(float[] a) => new Matrix4x4 { m00 = a[0], m10 = a[1], m20 = a[2], m30 = a[3], m01 = a[4], m11 = a[5], m21 = a[6], m31 = a[7], m02 = a[8], m12 = a[9], m22 = a[10], m32 = a[11], m03 = a[12], m13 = a[13], m23 = a[14], m33 = a[15] };
		public float this[int index]
		{
			get { if (index < 0 || index > 15) throw new IndexOutOfRangeException("Invalid matrix index!"); return ToArray()[index]; }
			set { if (index < 0 || index > 15) throw new IndexOutOfRangeException("Invalid matrix index!"); var a = ToArray(); a[index] = value; this = FromArray(a); }
		}
		public float this[int row, int column] { get { return this[row + column * 4]; } set { this[row + column * 4] = value; } }
		public static Matrix4x4 zero => new Matrix4x4();
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { float s = 0; for (int k = 0; k < 4; k++) s += x[i + k * 4] * y[k + j * 4]; r[i + j * 4] = s; }
			return FromArray(r);
		}
		public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
			m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w, m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
			m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w, m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
		public Vector3 MultiplyPoint(Vector3 v)
		{
			Vector4 r = this * new Vector4(v.x, v.y, v.z, 1f);
			return new Vector3(r.x, r.y, r.z) / r.w;
		}
		public Vector3 MultiplyPoint3x4(Vector3 v) => new Vector3(m00 * v.x + m01 * v.y + m02 * v.z + m03, m10 * v.x + m11 * v.y + m12 * v.z + m13, m20 * v.x + m21 * v.y + m22 * v.z + m23);
		public Vector3 MultiplyVector(Vector3 v) => new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = ToArray(), b = identity.ToArray();
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r + c * 4]) > Math.Abs(a[p + c * 4])) p = r;
					if (Math.Abs(a[p + c * 4]) < 1e-12f) return zero;
					for (int k = 0; k < 4; k++) { float t = a[c + k * 4]; a[c + k * 4] = a[p + k * 4]; a[p + k * 4] = t; t = b[c + k * 4]; b[c + k * 4] = b[p + k * 4]; b[p + k * 4] = t; }
					float d = a[c + c * 4];
					for (int k = 0; k < 4; k++) { a[c + k * 4] /= d; b[c + k * 4] /= d; }
					for (int r = 0; r < 4; r++)
					{
						if (r == c) continue;
						float f = a[r + c * 4];
						for (int k = 0; k < 4; k++) { a[r + k * 4] -= f * a[c + k * 4]; b[r + k * 4] -= f * b[c + k * 4]; }
					}
				}
				return FromArray(b);
			}
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
			return new Matrix4x4 { m00 = c0.x, m10 = c0.y, m20 = c0.z, m01 = c1.x, m11 = c1.y, m21 = c1.z, m02 = c2.x, m12 = c2.y, m22 = c2.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f };
		}
		/// <summary>
		/// Equality compares every element exactly; Unity's == compares the columns with Vector4's
		/// approximate equality, so nearly equal matrices match there.
		/// </summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b) => a.Equals(b);
		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) => !a.Equals(b);
		public bool Equals(Matrix4x4 o) { float[] a = ToArray(), b = o.ToArray(); for (int i = 0; i < 16; i++) if (!a[i].Equals(b[i])) return false; return true; }
		public override bool Equals(object o) => o is Matrix4x4 m && Equals(m);
		public override int GetHashCode() { int h = 17; foreach (var f in ToArray()) h = h * 31 + f.GetHashCode(); return h; }
		public override string ToString() { var s = ""; for (int i = 0; i < 4; i++) s += $"{this[i, 0]:F5}\t{this[i, 1]:F5}\t{this[i, 2]:F5}\t{this[i, 3]:F5}\n"; return s; }
	}
}
