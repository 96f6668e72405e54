// Stand-in for Unity's Object (UnityEngine): name, ids, "fake null", Destroy, Instantiate, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get => objName; set => objName = value; }
		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.instanceId = ++nextId; return o; }
		public override int GetHashCode() => instanceId;
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override string ToString() => (objName ?? "") + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) Runtime.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
		public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
		/// <summary>
		/// Marks the root of the target's hierarchy; Unity keeps only root objects and warns when
		/// it is given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Runtime.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany<GameObject, Object>(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c))).ToArray();
			var arr = Array.CreateInstance(type, found.Length);
			Array.Copy(found, arr, found.Length);
			return (Object[])arr;
		}
	}
}
