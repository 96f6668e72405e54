// Stand-in for Unity's Rect (UnityEngine): an axis-aligned 2D rectangle.
using System;
namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		float mx, my, mw, mh;
		public Rect(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
		public Rect(Rect r) : this(r.x, r.y, r.width, r.height) { }
		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		public void Set(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
		public float x { get { return mx; } set { mx = value; } }
		public float y { get { return my; } set { my = value; } }
		public float width { get { return mw; } set { mw = value; } }
		public float height { get { return mh; } set { mh = value; } }
		public Vector2 center { get { return new Vector2(mx + mw / 2f, my + mh / 2f); } set { mx = value.x - mw / 2f; my = value.y - mh / 2f; } }
		public float xMin { get { return mx; } set { float xm = xMax; mx = value; mw = xm - mx; } }
		public float yMin { get { return my; } set { float ym = yMax; my = value; mh = ym - my; } }
		public float xMax { get { return mx + mw; } set { mw = value - mx; } }
		public float yMax { get { return my + mh; } set { mh = value - my; } }
		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		public static bool operator ==(Rect a, Rect b) => a.Equals(b);
		public static bool operator !=(Rect a, Rect b) => !a.Equals(b);
		public bool Equals(Rect o) => mx.Equals(o.mx) && my.Equals(o.my) && mw.Equals(o.mw) && mh.Equals(o.mh);
		public override bool Equals(object o) => o is Rect r && Equals(r);
		public override int GetHashCode() => mx.GetHashCode() ^ (mw.GetHashCode() << 2) ^ (my.GetHashCode() >> 2) ^ (mh.GetHashCode() >> 1);
		public override string ToString() => $"(x:{mx:F2}, y:{my:F2}, width:{mw:F2}, height:{mh:F2})";
	}
}
