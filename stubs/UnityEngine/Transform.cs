// Stand-in for Unity's Transform (UnityEngine): hierarchy and local/world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTr;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => parentTr; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr) return;
			for (var t = p; t != null; t = t.parentTr)
				if (t == this) { Debug.LogError("Cannot parent " + name + " under its own child"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			gameObject.ChangeHierarchy(() =>
			{
				if (parentTr != null) parentTr.children.Remove(this);
				else Runtime.roots.Remove(gameObject);
				parentTr = p;
				if (p != null) p.children.Add(this);
				else if (!gameObject.isAsset) Runtime.roots.Add(gameObject);
			});
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			var ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		public Vector3 position
		{
			get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
			set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTr == null ? localRotation : parentTr.rotation * localRotation;
			set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the parent scales component by component and ignores rotation, unlike Unity,
		/// whose lossy scale accounts for rotated children under non-uniformly scaled parents; with
		/// such a hierarchy this value and the scale SetParent keeps can differ from Unity's.
		/// </summary>
		public Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentTr == null ? m : parentTr.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 TransformPoint(Vector3 p)
		{
			var q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTr == null ? q : parentTr.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var q = Quaternion.Inverse(localRotation) * ((parentTr == null ? p : parentTr.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		public void RotateAroundLocal(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
