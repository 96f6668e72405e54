// Stand-in for Unity's Random (UnityEngine): seeded at start with a fixed value so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static int s = 12345;
		static System.Random rng = new System.Random(s);
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
		public static int Range(int min, int max) => max > min ? min + (int)(rng.NextDouble() * ((long)max - min)) : min;
		public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
	}
}
