// The stand-in's engine loop (not a Unity type): settings, the scene, one frame in Unity's order, destroys, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static bool creatingAsset;
		static bool deferring;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static AsyncOperation pendingOp;
		static readonly List<string> levels = new List<string>();

		/// <summary>Builds the root objects of a scene by name; set by the Player.</summary>
		public static Action<string> SceneBuilder;
		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		/// <summary>Raised by Reset, for stand-ins outside the engine that keep state across a start.</summary>
		public static event Action Resetting;

		static RuntimePlatform? platform;
		static string dataPath, webFolder, resourcesFolder, defaultData;
		public static RuntimePlatform Platform
		{
			get
			{
				if (platform.HasValue) return platform.Value;
				var env = Environment.GetEnvironmentVariable("UNITY_PLATFORM") ?? "";
				return env.Equals("Android", StringComparison.OrdinalIgnoreCase) ? RuntimePlatform.Android
					: env.Equals("IPhonePlayer", StringComparison.OrdinalIgnoreCase) || env.Equals("iOS", StringComparison.OrdinalIgnoreCase) ? RuntimePlatform.IPhonePlayer
					: RuntimePlatform.LinuxPlayer;
			}
			set => platform = value == RuntimePlatform.WindowsEditor ? RuntimePlatform.LinuxPlayer : value;
		}
		public static string DataPath
		{
			get => dataPath ?? Environment.GetEnvironmentVariable("UNITY_DATA")
				?? (defaultData = defaultData ?? Directory.CreateTempSubdirectory("unity-data-").FullName);
			set => dataPath = value;
		}
		public static string WebFolder
		{
			get => webFolder ?? Environment.GetEnvironmentVariable("UNITY_WEB") ?? Path.Combine(DataPath, "Web");
			set => webFolder = value;
		}
		public static string ResourcesFolder
		{
			get => resourcesFolder ?? Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
			set => resourcesFolder = value;
		}

		public static IReadOnlyList<GameObject> Roots => roots.ToArray();

		/// <summary>A fresh world: every object dropped without callbacks, time, schedulers, caches, prefs, input and the platform setting reset.</summary>
		public static void Reset()
		{
			foreach (var g in SceneObjects().ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			roots.Clear(); behaviours.Clear(); pendingAwake.Clear(); pendingDestroy.Clear(); levels.Clear(); OpenedUrls.Clear(); AndroidJavaObject.Calls.Clear();
			pendingLevel = null; pendingOp = null; deferring = false; QuitRequested = false; defaultData = null; platform = null;
			Coroutine.Clear(); Invoker.Clear(); Animation.Clear(); Time.Reset(); Input.Reset(); Resources.Clear(); PlayerPrefs.Reload(); Caching.Clear();
			Application.loadedLevelName = ""; Application.loadedLevel = 0; Application.logCallback = null;
			Resetting?.Invoke();
		}

		public static void Frame()
		{
			FlushAwake();
			StartPending();
			Each("FixedUpdate");
			Each("Update");
			StartPending();	// what became live in Update starts before the frame's Invokes, coroutines and LateUpdate
			Invoker.Run();
			Coroutine.Run(false);
			Animation.FireAll();
			Each("LateUpdate");
			GUIRecorder.BeginFrame();
			Each("OnGUI");
			GUIRecorder.EndFrame();
			Coroutine.Run(true);
			for (int i = 0; i < 100; i++)
			{
				var due = pendingDestroy.Where(p => Time.Reached(p.Value)).ToList();
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(due.Contains);
				foreach (var p in due) DestroyNow(p.Key);
			}
			if (pendingLevel != null)
			{
				var name = pendingLevel;
				var op = pendingOp;
				pendingLevel = null;
				LoadScene(name);
				op.done = true;
			}
			Time.Advance();
		}

		static void StartPending()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in behaviours.ToList())
					if (b.live && !b.started && !b.destroyed) { b.started = any = true; CallMagic(b, "Start"); }
			}
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(seconds / Time.Step - 1e-4));

		/// <summary>Loads a scene now: destroys the roots not kept by DontDestroyOnLoad, then builds it with SceneBuilder.</summary>
		public static void LoadScene(string name)
		{
			foreach (var r in roots.ToList()) if (!r.keepOnLoad) DestroyNow(r);
			if (!levels.Contains(name)) levels.Add(name);
			Application.loadedLevelName = name;
			Application.loadedLevel = levels.IndexOf(name);
			deferring = true;
			try { SceneBuilder?.Invoke(name); }
			finally { FlushAwake(); }
		}

		/// <summary>Sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to the live behaviours.</summary>
		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.Where(b => b.live).ToList())
			{
				foreach (var n in new[] { "OnApplicationPause", "OnApplicationFocus" })
				{
					var m = FindMethod(b.GetType(), n, true);
					if (m != null && m.GetParameters().Length == 1) Call(b, m, new object[] { n == "OnApplicationPause" ? paused : !paused });
				}
			}
		}

		internal static bool LevelPending => pendingLevel != null;
		internal static AsyncOperation RequestLevel(string name)
		{
			pendingLevel = name;
			return pendingOp = new AsyncOperation();
		}

		internal static IEnumerable<GameObject> SceneObjects() => roots.ToList().SelectMany(r => r.Subtree());

		internal static void Activate(MonoBehaviour b)
		{
			if (b.destroyed || b.go.isAsset || !b.go.activeInHierarchy) return;
			if (deferring) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); return; }
			if (!b.awoken) { b.awoken = true; CallMagic(b, "Awake"); }
			if (b.enabled && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; CallMagic(b, "OnEnable"); }
		}

		internal static void Deactivate(MonoBehaviour b)
		{
			if (!b.live) return;
			b.live = false;
			CallMagic(b, "OnDisable");
		}

		static void FlushAwake()
		{
			deferring = false;
			var list = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var b in list) if (!b.destroyed && b.go.activeInHierarchy) Activate(b);
		}

		internal static void QueueDestroy(Object o, float t) => pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			switch (o)
			{
				case GameObject g:
					var sub = g.Subtree().ToList();
					var list = sub.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
					list.ForEach(Deactivate);
					foreach (var b in list) if (b.awoken && !b.destroyed) CallMagic(b, "OnDestroy");
					var p = g.transform.parent;
					if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
					foreach (var x in sub)
					{
						x.destroyed = true;
						foreach (var c in x.components) Drop(c);
					}
					break;
				case Transform t:
					Debug.LogError("Destroying the transform component is not allowed: " + t.name);
					break;
				case Component c:
					if (c is MonoBehaviour mb) { Deactivate(mb); if (mb.awoken) CallMagic(mb, "OnDestroy"); }
					c.go.components.Remove(c);
					Drop(c);
					break;
				default:
					o.destroyed = true;
					break;
			}
		}

		static void Drop(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour b)) return;
			behaviours.Remove(b);
			Coroutine.StopAll(b);
			Invoker.Cancel(b, null);
		}

		static void Each(string method)
		{
			foreach (var b in behaviours.ToList())
				if (b.live && b.started && !b.destroyed) CallMagic(b, method);
		}

		static readonly Dictionary<(Type, string), MethodInfo> magic = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void CallMagic(Object target, string name)
		{
			var key = (target.GetType(), name);
			if (!magic.TryGetValue(key, out var m))
			{
				for (var t = target.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
				magic[key] = m;
			}
			if (m != null) Call(target, m, null);
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var ms = t.GetMethods(Declared).Where(x => x.Name == name).ToList();
				var one = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
				var none = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
				var m = value != null ? one ?? none : none ?? one;
				if (m != null) return m;
			}
			return null;
		}

		internal static void Call(Object target, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour b) Coroutine.Start(b, e, m.Name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var found)) return found;
			foreach (var n in new[] { "Plugins", "Game" })
				try { Assembly.Load(n); } catch (Exception) { }
			var engine = typeof(Runtime).Assembly;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)))
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
				found = all.FirstOrDefault(t => t.Name == name && !t.IsNested) ?? all.FirstOrDefault(t => t.Name == name);
				if (found != null) break;
			}
			return types[name] = found;
		}
	}
}
