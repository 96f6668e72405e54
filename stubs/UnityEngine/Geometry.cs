// Stand-in for Unity's Ray, Plane, RaycastHit and LayerMask (UnityEngine).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public Vector3 GetPoint(float distance) => o + d * distance;
		public override string ToString() => $"Origin: {o}, Dir: {d}";
	}

	public struct Plane
	{
		Vector3 n; float dist;
		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { n = inNormal.normalized; dist = -Vector3.Dot(n, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, n), ndot = -Vector3.Dot(ray.origin, n) - dist;
			if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		/// <summary>
		/// Layer names are fixed here, the built-in ones at 0 to 5 and four more at 8 to 11; Unity
		/// reads them from the project's layer settings.
		/// </summary>
		static LayerMask()
		{
			string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
			string[] project = { "GUI", "MCNGUI", "MiniMap", "RTS" };
			for (int i = 0; i < builtIn.Length; i++) names[i] = builtIn[i];
			for (int i = 0; i < project.Length; i++) names[8 + i] = project[i];
		}
		int mask;
		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}
}
