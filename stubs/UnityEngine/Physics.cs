// Stand-in for Unity's physics (UnityEngine): colliders keep their shape, rays test them in the scene; Rigidbody keeps state and moves only when told.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal virtual Bounds LocalBox => new Bounds();
		public virtual Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix; Bounds lb = LocalBox;
				var b = new Bounds(m.MultiplyPoint3x4(lb.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint3x4(lb.center + Vector3.Scale(lb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Matrix4x4 w2l = transform.worldToLocalMatrix, l2w = transform.localToWorldMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			float t; Vector3 n;
			if (!LocalHit(o, d, out t, out n) || t > distance) return false;
			hitInfo.distance = t; hitInfo.point = ray.GetPoint(t); hitInfo.normal = l2w.MultiplyVector(n).normalized; hitInfo.collider = this;
			return true;
		}
		internal virtual bool LocalHit(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Bounds b = LocalBox; t = 0f; normal = Vector3.zero;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0; float sign = -1f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i], s = -Math.Sign(d[i]);
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f || tmin < 0f) return false;
			t = tmin; normal[axis] = sign;
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBox => new Bounds(center, size);
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2f);
		internal override bool LocalHit(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Vector3 oc = o - center; float a = Vector3.Dot(d, d), b = 2f * Vector3.Dot(oc, d), c = oc.sqrMagnitude - radius * radius, disc = b * b - 4 * a * c;
			t = 0f; normal = Vector3.zero;
			if (disc < 0f || a == 0f) return false;
			t = (-b - Mathf.Sqrt(disc)) / (2f * a);
			if (t < 0f) return false;
			normal = (o + d * t - center).normalized;
			return true;
		}
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		/// <summary>
		/// Ray hits on a capsule are tested against this box, which has flat square ends, because
		/// LocalHit is not overridden here; Unity tests the rounded capsule shape itself.
		/// </summary>
		internal override Bounds LocalBox { get { var s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return new Bounds(center, s); } }
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Ray hits test only the box of the mesh's bounds, and an unset mesh gives an empty box;
		/// Unity's MeshCollider tests the mesh's triangles.
		/// </summary>
		internal override Bounds LocalBox => sharedMesh != null ? sharedMesh.bounds : new Bounds();
	}

	/// <summary>
	/// No physics step runs in this stub: velocity, gravity, drag and constraints never move or
	/// turn the body, unlike Unity, which simulates the body each fixed update.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The transform moves at once here; Unity applies MovePosition during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Velocity changes at once here and constraints are not applied; Unity gathers added
			// forces and applies them in the next physics step.
			if (isKinematic) return;
			velocity += mode == ForceMode.Force ? force / mass * Time.fixedDeltaTime : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : mode == ForceMode.Impulse ? force / mass : force;
		}
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer;
		static IEnumerable<RaycastHit> Hits(Ray ray, float distance, int layerMask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit h;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance)) yield return h;
			}
		}
		public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float distance) => RaycastAll(ray, distance, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) => Hits(ray, distance, layerMask).ToArray();
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) => RaycastAll(new Ray(origin, direction));
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) => RaycastAll(new Ray(origin, direction), distance);
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) => RaycastAll(new Ray(origin, direction), distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit(); bool any = false;
			foreach (var h in Hits(ray, distance, layerMask)) if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray) => Raycast(ray, out RaycastHit h);
		public static bool Raycast(Ray ray, float distance) => Raycast(ray, out RaycastHit h, distance);
		public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out RaycastHit h, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(new Ray(origin, direction), distance);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => Raycast(new Ray(origin, direction), distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) => Raycast(new Ray(origin, direction), out hitInfo, distance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out RaycastHit h, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) => Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
	}
}
