// Stand-in for Unity's GameObject (UnityEngine): components, activation, Find, SendMessage; SendMessageOptions, PrimitiveType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keepOnLoad;
		bool selfActive = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Runtime.creatingAsset;
			tr = new Transform();
			Attach(tr);
			if (!isAsset) Runtime.roots.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string t) => tag == t;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public GUIText guiText => GetComponent<GUIText>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Animation animation => GetComponent<Animation>();
		/// <summary>
		/// Empty in this stub; Unity applies the clip's values at the given time to the object.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			ChangeHierarchy(() => selfActive = value);
		}

		internal void ChangeHierarchy(Action change)
		{
			var sub = Subtree().ToList();
			var before = sub.Select(g => g.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < sub.Count; i++)
			{
				bool now = sub[i].activeInHierarchy;
				if (now == before[i] || sub[i].isAsset || sub[i].destroyed) continue;
				foreach (var b in sub[i].components.OfType<MonoBehaviour>().ToList())
					if (now) Runtime.Activate(b); else { Runtime.Deactivate(b); Coroutine.StopAll(b); }
			}
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (var c in tr.children.ToList())
				foreach (var g in c.gameObject.Subtree()) yield return g;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: invalid type " + type); return null; }
			if (type == typeof(Transform)) return tr;
			foreach (var attr in type.GetCustomAttributes(true).Where(a => a.GetType().Name.StartsWith("RequireComponent")))
				foreach (var f in attr.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
					if (f.GetValue(attr) is Type req && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour b && !isAsset)
			{
				Runtime.behaviours.Add(b);
				if (activeInHierarchy) Runtime.Activate(b);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
		public Component[] GetComponents(Type type) => Typed(type, components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
		public T[] GetComponents<T>() where T : Component => (T[])GetComponents(typeof(T));

		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
			Typed(type, Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)));
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => (T[])GetComponentsInChildren(typeof(T), includeInactive);

		public Component GetComponentInParent(Type type)
		{
			for (var t = tr; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) is Component c) return c;
			return null;
		}
		public T GetComponentInParent<T>() where T : Component => (T)GetComponentInParent(typeof(T));

		static Component[] Typed(Type type, IEnumerable<Component> items)
		{
			var list = items.ToArray();
			var arr = Array.CreateInstance(type, list.Length);
			Array.Copy(list, arr, list.Length);
			return (Component[])arr;
		}

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(new[] { this }, methodName, value, options);

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets.Where(g => g.activeInHierarchy).ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					var m = b.destroyed ? null : Runtime.FindMethod(b.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					Runtime.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.Split('/');
				bool absolute = name.StartsWith("/");
				var rest = string.Join("/", parts.Skip(absolute ? 2 : 1));
				foreach (var r in Runtime.roots.ToList())
				{
					if (absolute && r.name != parts[1]) continue;
					var cands = absolute ? new[] { r } : r.Subtree().Where(g => g.name == parts[0]).ToArray();
					foreach (var c in cands)
					{
						var t = rest.Length == 0 ? c.tr : c.tr.Find(rest);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				return null;
			}
			return Runtime.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) => Runtime.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer));
			go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : type == PrimitiveType.Capsule ? typeof(CapsuleCollider)
				: type == PrimitiveType.Plane || type == PrimitiveType.Quad ? typeof(MeshCollider) : typeof(BoxCollider));
			return go;
		}
	}
}
