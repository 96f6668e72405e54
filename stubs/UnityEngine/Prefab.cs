// The stand-in's prefab loader (not a Unity type): the text prefab format of DESIGN.md, built as an asset, serialized fields filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Prefab
	{
		class Node
		{
			public string name;
			public int count = -1;
			public bool inactive, apart;
			public string[] types = new string[0];
			public readonly List<Node> kids = new List<Node>();
		}

		/// <summary>Builds the prefab asset described by <paramref name="text"/>; its root is named <paramref name="name"/>.</summary>
		public static GameObject Parse(string text, string name)
		{
			var top = new Node { name = name };
			var stack = new List<Node> { top };
			foreach (var raw in text.Replace("\r", "").Split('\n'))
			{
				var line = raw.TrimEnd();
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				int level = (line.Length - line.TrimStart(' ').Length) / 2;
				var content = line.Trim();
				int colon = content.IndexOf(':');
				var node = new Node { name = (colon < 0 ? content : content.Substring(0, colon)).Trim() };
				if (node.name.StartsWith("*")) { node.apart = true; node.name = node.name.Substring(1).Trim(); }
				if (node.name.StartsWith("-")) { node.inactive = true; node.name = node.name.Substring(1).Trim(); }
				if (colon >= 0) node.types = Regex.Matches(content.Substring(colon + 1), @"[^,(]+(\((?:""[^""]*""|[^)])*\))?").Select(x => x.Value.Trim()).Where(x => x.Length > 0).ToArray();
				var m = Regex.Match(node.name, @"^(.*)\[(\d+)\]$");
				if (m.Success) { node.name = m.Groups[1].Value; node.count = int.Parse(m.Groups[2].Value); }
				level = Math.Min(level, stack.Count - 1);
				stack.RemoveRange(level + 1, stack.Count - level - 1);
				stack[level].kids.Add(node);
				stack.Add(node);
			}
			Elements(top);
			bool single = top.kids.Count == 1 && top.kids[0].count < 0;
			Runtime.creatingAsset = true;
			try
			{
				var values = new List<KeyValuePair<Component, string>>();
				var root = Build(single ? top.kids[0] : top, single ? top.kids[0].name : name, name, null, values);
				if (!string.IsNullOrEmpty(name)) root.name = name;
				foreach (var v in values) SetValues(root, v.Key, v.Value);
				Fill(root);
				// "*Name": an asset of its own that the prefab's fields name (a template whose copies are live), not a child
				foreach (var g in apart) g.transform.SetParent(null, false);
				return root;
			}
			finally { Runtime.creatingAsset = false; empty.Clear(); apart.Clear(); }
		}

		// Sibling lines "field[0]", "field[1]", ... name the elements one by one; a lone "field[N]" is N copies.
		static void Elements(Node node)
		{
			foreach (var g in node.kids.Where(k => k.count >= 0).GroupBy(k => k.name).Where(g => g.Count() > 1).ToList())
				foreach (var k in g) { k.name += "[" + k.count + "]"; k.count = -1; }
			node.kids.ForEach(Elements);
		}

		static GameObject Build(Node node, string objName, string asset, Transform parent, List<KeyValuePair<Component, string>> values)
		{
			var go = new GameObject(objName);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (var entry in node.types)
			{
				int paren = entry.IndexOf('(');
				string t = paren < 0 ? entry : entry.Substring(0, paren).Trim();
				var type = Runtime.FindType(t);
				if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogWarning("Prefab " + asset + ": unknown component type " + t); continue; }
				var c = go.GetComponent(type);
				if (c == null || type == typeof(Transform)) c = go.AddComponent(type);
				if (paren >= 0) values.Add(new KeyValuePair<Component, string>(c, entry.Substring(paren + 1, entry.Length - paren - 2)));
			}
			foreach (var kid in node.kids)
				if (kid.count < 0) Build(kid, kid.name, asset, go.transform, values);
				else for (int i = 0; i < kid.count; i++) Build(kid, kid.name + "[" + i + "]", asset, go.transform, values);
			if (node.inactive) go.SetActive(false);
			if (node.apart) apart.Add(go);
			return go;
		}

		// "Type(field=value; field=\"text\"; field=@path)": values the inspector would hold; @path is an object below the root (@ alone: the root);
		// an asset field's "text" is its path under Resources; field=null leaves a reference empty.
		static void SetValues(GameObject root, Component c, string args)
		{
			foreach (Match m in Regex.Matches(args, @"(\w+)(?:\[(\d+)\](?:\.(\w+))?)?\s*=\s*(""[^""]*""|[^;]*)"))
			{
				string name = m.Groups[1].Value, raw = m.Groups[4].Value.Trim();
				int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : -1;
				var f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
				var p = f == null ? c.GetType().GetProperty(name) : null;
				Type ft = f?.FieldType ?? p?.PropertyType;
				if (ft == null) { Debug.LogWarning("Prefab " + root.name + ": " + c.GetType().Name + " has no field " + name); continue; }
				var whole = ft;
				if (m.Groups[3].Success)
				{
					// "list[i].member=value": a member of an element of a list of plain items (an atlas's mSprites[0].name=...)
					var items = (IList)(f != null ? f.GetValue(c) : p.GetValue(c)) ?? (IList)Activator.CreateInstance(whole);
					while (items.Count <= index) items.Add(Activator.CreateInstance(Element(whole)));
					var mf = items[index].GetType().GetField(m.Groups[3].Value);
					mf.SetValue(items[index], raw.StartsWith("\"") ? raw.Substring(1, raw.Length - 2) : Convert.ChangeType(raw, mf.FieldType, System.Globalization.CultureInfo.InvariantCulture));
					if (f != null) f.SetValue(c, items); else p.SetValue(c, items);
					continue;
				}
				if (index >= 0 || (ft.IsGenericType && raw.Contains("#"))) ft = Element(ft);
				object value;
				if (raw.StartsWith("@") && raw.Contains("#"))
				{
					// an event handler: "@path#Method" (or "#Script.Method") on the script of that object that holds the method
					string[] parts = raw.Substring(1).Split('#');
					string method = parts[1].Substring(parts[1].LastIndexOf('.') + 1), script = parts[1].Contains('.') ? parts[1].Substring(0, parts[1].LastIndexOf('.')) : null;
					var t = parts[0].Length == 0 ? root.transform : root.transform.Find(parts[0]);
					var target = t == null ? null : t.gameObject.components.FirstOrDefault(k => (script == null || k.GetType().Name == script) && k.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
					value = Activator.CreateInstance(ft, target, method);
					if (index < 0) index = int.MaxValue;
				}
				else if (raw.StartsWith("@"))
				{
					var t = raw.Length == 1 ? root.transform : root.transform.Find(raw.Substring(1));
					value = t == null ? null : ft == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(ft);
				}
				else if (raw == "null") { value = null; empty.Add((c, name)); }
				else if (raw.StartsWith("\"") && IsAsset(ft)) value = Resources.Load(raw.Substring(1, raw.Length - 2), ft);
				else if (raw.StartsWith("\"")) value = raw.Substring(1, raw.Length - 2).Replace("\\n", "\n");
				else if (ft == typeof(AnimationCurve)) value = new AnimationCurve(raw.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(k => k.Split(':'))
					.Select(k => new Keyframe(float.Parse(k[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(k[1], System.Globalization.CultureInfo.InvariantCulture))).ToArray());
				else value = ft.IsEnum ? Enum.Parse(ft, raw, true) : Convert.ChangeType(raw, ft, System.Globalization.CultureInfo.InvariantCulture);
				if (index >= 0)
				{
					var list = (IList)(f != null ? f.GetValue(c) : p.GetValue(c));
					if (whole.IsArray)
					{
						var grown = Array.CreateInstance(ft, Math.Max(list?.Count ?? 0, index == int.MaxValue ? (list?.Count ?? 0) + 1 : index + 1));
						for (int i = 0; i < (list?.Count ?? 0); i++) grown.SetValue(list[i], i);
						list = grown;
					}
					else if (list == null) list = (IList)Activator.CreateInstance(whole);
					if (index == int.MaxValue) index = whole.IsArray ? list.Count - 1 : list.Count;
					while (!whole.IsArray && list.Count <= index) list.Add(null);
					list[index] = value;
					value = list;
				}
				if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
			}
		}

		static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		// a [Serializable] class, or a plain class declared inside a script, held by a script: the serializer makes and fills it
		static bool IsNested(Type t) => t != null && t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null
			&& (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly || t.IsNested && typeof(Component).IsAssignableFrom(t.DeclaringType));
		static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t) && !IsRef(t) && !t.IsAbstract;

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// the fields the file leaves empty on purpose ("field=null")
		static readonly HashSet<(object, string)> empty = new HashSet<(object, string)>();
		// the objects built apart ("*Name")
		static readonly List<GameObject> apart = new List<GameObject>();

		static void Fill(GameObject root)
		{
			var done = new HashSet<Component>();
			for (int pass = 0; pass < 32; pass++)
			{
				var todo = root.Subtree().SelectMany(g => g.components).Where(c => !done.Contains(c)).ToList();
				if (todo.Count == 0) break;
				foreach (var c in todo) { done.Add(c); FillComponent(c); }
			}
		}

		static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		static bool Has(MemberInfo f, string attr) => f.GetCustomAttributes(true).Any(a => a.GetType().Name == attr || a.GetType().Name == attr + "Attribute");

		static void FillComponent(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			// outside code (Plugins) keeps its own defaults: only its fields named by a child are wired
			bool outside = c.GetType().Assembly.GetName().Name == "Plugins";
			FillObject(c, c.GetType(), c.gameObject, outside, 0);
		}

		// the serialized fields of a component, or of a [Serializable] class inside one (searched below its own child)
		static void FillObject(object c, Type top, GameObject go, bool outside, int depth)
		{
			for (var t = top; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || Has(f, "SerializeField")) || Has(f, "HideInInspector")) continue;
					var ft = f.FieldType;
					if (IsRef(ft))
					{
						// Unity's serializer leaves an unassigned reference empty, but here it is
						// filled. At the top level, Resolve takes the object named like the field
						// below this one and adds the component if it is missing. Failing that,
						// and only for code outside Plugins, it takes a matching component on this
						// object or a parent, or else a new child object made for it. Inside a
						// nested class, InSubtree fills the field instead.
						if (!(f.GetValue(c) as Object) && !empty.Contains((c, f.Name))) f.SetValue(c, depth > 0 ? InSubtree(go, f.Name, ft) : Resolve(go, f.Name, ft, true, outside));
						continue;
					}
					if (ft == typeof(AnimationCurve))
					{
						if (f.GetValue(c) == null) f.SetValue(c, new AnimationCurve());
						continue;
					}
					if (IsAsset(ft) && !outside)
					{
						// Unity leaves an unassigned asset field empty; here it gets a new
						// instance of the field's type, named after the field.
						if (!(f.GetValue(c) as Object)) { var a = (Object)Activator.CreateInstance(ft, true); a.name = f.Name; f.SetValue(c, a); }
						continue;
					}
					var elem = Element(ft);
					if (!outside && depth < 4 && (IsNested(ft) || IsNested(elem)))
					{
						if (IsNested(ft))
						{
							var inner = f.GetValue(c) ?? Activator.CreateInstance(ft);
							f.SetValue(c, inner);
							FillObject(inner, ft, Below(go).FirstOrDefault(g => g.name.Equals(f.Name, StringComparison.OrdinalIgnoreCase)) ?? go, false, depth + 1);
						}
						else
						{
							var items = (IList)f.GetValue(c);
							int n = Math.Max(items?.Count ?? 0, IndexedCount(go, f.Name));
							IList made = ft.IsArray ? Array.CreateInstance(elem, n) : (items ?? (IList)Activator.CreateInstance(ft));
							for (int i = 0; i < n; i++)
							{
								var item = (i < (items?.Count ?? 0) ? items[i] : null) ?? Activator.CreateInstance(elem);
								if (ft.IsArray) made[i] = item; else if (i < made.Count) made[i] = item; else made.Add(item);
								FillObject(item, elem, Below(go).FirstOrDefault(g => g.name.Equals(f.Name + "[" + i + "]", StringComparison.OrdinalIgnoreCase)) ?? go, false, depth + 1);
							}
							f.SetValue(c, made);
						}
						continue;
					}
					if (elem == null || !IsRef(elem))
					{
						// Unity deserializes a serialized array or list as empty, never null
						if (elem != null && !outside && f.GetValue(c) == null) f.SetValue(c, ft.IsArray ? Array.CreateInstance(elem, 0) : Activator.CreateInstance(ft));
						continue;
					}
					var old = (IList)f.GetValue(c);
					int size = Math.Max(old?.Count ?? 0, IndexedCount(go, f.Name));
					IList list;
					if (ft.IsArray)
					{
						list = Array.CreateInstance(elem, size);
						for (int i = 0; i < (old?.Count ?? 0); i++) list[i] = old[i];
					}
					else
					{
						list = old ?? (IList)Activator.CreateInstance(ft);
						while (list.Count < size) list.Add(null);
					}
					for (int i = 0; i < size; i++)
						if (!(list[i] as Object)) list[i] = Resolve(go, f.Name + "[" + i + "]", elem, false, outside);
					f.SetValue(c, list);
				}
		}

		// inside a nested class: the object named like the field, else the first component of that type below its element
		static Object InSubtree(GameObject go, string name, Type type)
		{
			if (type == typeof(GameObject) || Below(go).Any(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase))) return Resolve(go, name, type, true, false);
			return (Object)go.GetComponent(type) ?? Below(go).Select(g => g.GetComponent(type)).FirstOrDefault(x => x) ?? Resolve(go, name, type, true, false);
		}

		static IEnumerable<GameObject> Below(GameObject go)
		{
			var queue = new Queue<Transform>(go.transform.children);
			while (queue.Count > 0)
			{
				var t = queue.Dequeue();
				yield return t.gameObject;
				foreach (var k in t.children) queue.Enqueue(k);
			}
		}

		static int IndexedCount(GameObject go, string field)
		{
			var re = new Regex("^" + Regex.Escape(field) + @"\[(\d+)\]$", RegexOptions.IgnoreCase);
			return Below(go).Select(g => re.Match(g.name)).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
		}

		static Object Resolve(GameObject go, string name, Type type, bool useParents, bool namedOnly)
		{
			var found = Below(go).FirstOrDefault(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase));
			if (found != null) return type == typeof(GameObject) ? found : found.GetComponent(type) ?? (type.IsAbstract ? null : found.AddComponent(type));
			if (namedOnly) return null;
			if (type != typeof(GameObject) && useParents)
				for (var t = go.transform; t != null; t = t.parent)
					if (t.gameObject.GetComponent(type) is Component c) return c;
			if (type.IsAbstract) return null;
			var child = new GameObject(name);
			child.transform.SetParent(go.transform, false);
			return type == typeof(GameObject) ? (Object)child : child.AddComponent(type);
		}
	}
}
