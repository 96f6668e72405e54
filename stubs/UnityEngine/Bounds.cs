// Stand-in for Unity's Bounds (UnityEngine): an axis-aligned 3D box.
using System;
namespace UnityEngine
{
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 c, e;
		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
		public Vector3 center { get { return c; } set { c = value; } }
		public Vector3 extents { get { return e; } set { e = value; } }
		public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
		public Vector3 min { get { return c - e; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return c + e; } set { SetMinMax(min, value); } }
		public void SetMinMax(Vector3 mn, Vector3 mx) { e = (mx - mn) * 0.5f; c = mn + e; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public static bool operator ==(Bounds a, Bounds b) => a.c == b.c && a.e == b.e;
		public static bool operator !=(Bounds a, Bounds b) => !(a == b);
		public bool Equals(Bounds o) => c.Equals(o.c) && e.Equals(o.e);
		public override bool Equals(object o) => o is Bounds b && Equals(b);
		public override int GetHashCode() => c.GetHashCode() ^ (e.GetHashCode() << 2);
		public override string ToString() => $"Center: {c}, Extents: {e}";
	}
}
