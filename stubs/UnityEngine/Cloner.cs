// The stand-in's Instantiate (not a Unity type): deep copy of objects, children, components and serialized state, references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				CopyFields(original, copy, map);
				return copy;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
				if (p.Key is Behaviour b) ((Behaviour)p.Value).enabled = b.enabled;
			}
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var b in pairs.Select(p => p.Value).OfType<MonoBehaviour>()) Runtime.behaviours.Add(b);
			foreach (var g in root.Subtree().ToList())
				if (g.activeInHierarchy)
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Runtime.Activate(b);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			go.SetActive(src.activeSelf);
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static bool Ours(Assembly a) => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Object).Assembly.GetName().Name);
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool Copyable(Type t) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray && t.GetArrayRank() == 1 && Copyable(t.GetElementType())
			|| IsList(t) && Copyable(t.GetGenericArguments()[0])
			|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && Ours(t.Assembly);

		/// <summary>
		/// Copies private fields too, unless they are marked NonSerialized, whereas Unity's
		/// Instantiate copies only public or [SerializeField] fields and leaves the rest at their
		/// defaults.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && Copyable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			// A plain object reached twice is copied once and shared in the clone, and cycles are
			// followed. Unity's serializer stores such objects inline, so each field in the clone
			// gets its own copy.
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Object) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && IsList(v.GetType()))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				map[v] = n;
				foreach (var x in l) n.Add(CopyValue(x, map));
				return n;
			}
			object c;
			try { c = Activator.CreateInstance(v.GetType(), true); }
			catch (MissingMethodException) { c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType()); }
			map[v] = c;
			CopyFields(v, c, map);
			return c;
		}
	}
}
