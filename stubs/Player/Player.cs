// Stand-in for the Unity player: the scenes' root components, the start, typed commands (click, tap, drag, type, key, run, wait, show, quit) and the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public sealed class Player
{
	/// <summary>The first scene of the build; the code never loads it by name.</summary>
	public const string FirstScene = "Login";

	/// <summary>For each scene the code loads by name and whose scripts it expects there: "Root" or "Root/Child", then the components (with "(field=value; ...)").
	/// Any other scene ("Empty", "PMO_Start", fields, houses, ...) loads empty.</summary>
	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		// KakaoManager keeps its object (the UI root) for good, so UIManager and its camera go on with it; the camera sees the "GUI" layer (8),
		// orthographic, its size kept by AspectRatio to the screen (360 for 720 lines high: the UI's units are pixels, as PositionStretch reads it).
		[FirstScene] = new[] { "UI Root: KakaoManager, UIManager", "UI Root/Camera: Camera(cullingMask=256; orthographic=true), UICamera, AspectRatio" },
		// AssetBundleManager keeps itself; AssetBundleLoader starts the download.
		["BundleLoader"] = new[] { "AssetBundleManager: AssetBundleManager", "AssetBundleLoader: AssetBundleLoader" },
		// The Kingdom Festival scenes: FestivalLoader puts the scene's prefab (NGPrefab bundle, named after the scene) under itself.
		["PMO_KF_Lobby"] = new[] { "FestivalLoader: FestivalLoader(KFType=KFLobby)" },
		["PMO_KF_PangPang"] = new[] { "FestivalLoader: FestivalLoader(KFType=KFPangPang)" },
		["PMO_KF_Sesese"] = new[] { "FestivalLoader: FestivalLoader(KFType=KFSesese)" },
		// The adventure field: its main camera (Camera.main), which the field, its camera control and the battle's damage numbers use.
		["PMO_Field_01"] = new[] { "Main Camera: Camera(tag=MainCamera)" },
		// The room: Google billing starts once (Managers.PaymentEnable) after the tables are in; its listener follows each visit.
		// and its main camera (Camera.main), by which the furniture labels are ordered and the daughters are tapped: at the room's middle (x 32, where
		// a visit home puts it back), in front and above, looking down on the floor over the butler (33.5, 31.5), far enough that a phone's screen
		// holds the whole room (InvitedDaughters' bounds: x from the widest room's wall, 18, to 34; z 31 to 33); the furniture slots Slot_0 .. Slot_15
		// (EnvHouseCommon.HouseSlots).
		["MyRoom"] = new[] { "Payment: InitializePayment, GoogleIABEventListener", "Main Camera: Camera(tag=MainCamera), Transform(position=32 12 20; eulerAngles=42 0 0)" }.Concat(Enumerable.Range(0, 16).Select(i => "Slot_" + i)).ToArray(),
	};

	/// <summary>Frames run after each input command so that the code reacts.</summary>
	public const int FramesAfterInput = 2;

	readonly TextWriter output;

	/// <summary>The program's "wait" runs the frames at their pace in real time, so that a server's replies arrive as they would.</summary>
	public bool RealTime;

	public Player(TextWriter output) { this.output = output ?? TextWriter.Null; }

	/// <summary>Settings left null fall back to UNITY_PLATFORM, UNITY_DATA, UNITY_WEB (Runtime's defaults).</summary>
	public void Start(string platform = null, string dataFolder = null, string webFolder = null)
	{
		Runtime.Reset();
		if (platform != null) Runtime.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform == "iOS" ? "IPhonePlayer" : platform, true);
		Runtime.DataPath = dataFolder;
		Runtime.WebFolder = webFolder ?? Environment.GetEnvironmentVariable("UNITY_WEB") ?? Path.Combine(AppContext.BaseDirectory, "Web");
		Runtime.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		Runtime.SceneBuilder = BuildScene;
		Runtime.LoadScene(FirstScene);
		// At launch the iPhone app's native side hands KakaoManager the device's id (UnitySendMessage), where Android's Java side answers CallUniqueID.
		if (Application.platform == RuntimePlatform.IPhonePlayer) KakaoManager.Instance.gameObject.SendMessage("UniqueIDSet", SystemInfo.deviceUniqueIdentifier);
		Runtime.Run(FramesAfterInput);
	}

	public string Scene => Application.loadedLevelName;

	/// <summary>Runs one command line; false once the player quits (the command "quit" or Application.Quit).</summary>
	public bool Execute(string line)
	{
		line = (line ?? "").Trim();
		if (line.StartsWith("#")) return !Runtime.QuitRequested;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd.ToLowerInvariant())
		{
			case "": break;
			case "click": Click(arg); break;
			case "tap": Drag(arg + " 0 0"); break;
			case "drag": Drag(arg); break;
			case "type": Type(arg); break;
			case "key":
				KeyCode key;
				if (Enum.TryParse(arg, true, out key)) { Input.SimulateKey(key); Runtime.Run(FramesAfterInput); }
				else output.WriteLine("? no key " + arg);
				break;
			case "run":
				int frames;
				if (int.TryParse(arg, out frames)) Runtime.Run(frames);
				else output.WriteLine("? run <frames>");
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) output.WriteLine("? wait <seconds>");
				else if (RealTime) for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end; System.Threading.Thread.Sleep((int)(Time.unscaledDeltaTime * 1000))) Runtime.Frame();
				else Runtime.RunSeconds(seconds);
				break;
			case "show": output.Write(Show()); break;
			case "quit": return false;
			default: output.WriteLine("? unknown command " + cmd); break;
		}
		return !Runtime.QuitRequested;
	}

	// NGUI tap on the object named by name or path; else an IMGUI button or toggle with that text.
	void Click(string target)
	{
		GameObject go = Find(target, null);
		if (go != null && Off(go)) { output.WriteLine("? button off: " + target); return; }
		if (go != null)
		{
			Input.SimulateMouse(OnScreen(go), false);
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
		}
		else if (GUIRecorder.Controls.Any(c => c.Text == target || c.Kind == "toolbar" && c.Text.Split('|').Contains(target)))
			GUIRecorder.Click(target);
		else { output.WriteLine("? nothing to click: " + target); return; }
		Runtime.Run(FramesAfterInput);
	}

	// A real tap doesn't reach an object whose collider is off or whose button is disabled.
	static bool Off(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		Collider col = go.GetComponent<Collider>();
		return button != null && !button.isEnabled || col != null && !col.enabled;
	}

	// Frames over which a drag moves the finger.
	const int DragFrames = 4;

	// "drag <name> <dx> <dy>": a finger pressed on the object moves dx, dy pixels, a step each frame, and lifts ("tap <name>": it doesn't move).
	// An NGUI object gets NGUI's events: OnPress, OnDrag each step, OnPress off, then OnDrop to the object under the finger (NGUI's hovered
	// object: the one pressed, which a drag-drop item carries along); the touch point (Input.mousePosition) is at the object's place on the
	// screen and moves with the finger. A bare widget (a colour ring's thumb) takes no touch: its events go to the collider under it, its parent's.
	// Another object is touched through Input, at its collider's place on the screen of Camera.main, so the code's own picking casts the ray.
	void Drag(string arg)
	{
		string[] a = arg.Split(' ');
		float dx, dy;
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		if (a.Length < 3 || !float.TryParse(a[a.Length - 2], System.Globalization.NumberStyles.Float, inv, out dx) || !float.TryParse(a[a.Length - 1], System.Globalization.NumberStyles.Float, inv, out dy))
		{ output.WriteLine("? drag <name> <dx> <dy>"); return; }
		string target = string.Join(" ", a.Take(a.Length - 2));
		GameObject go = Find(target, null);
		if (go == null) { output.WriteLine("? nothing to touch: " + target); return; }
		if (Off(go)) { output.WriteLine("? button off: " + target); return; }
		var step = new Vector2(dx, dy) / DragFrames;
		bool moves = dx != 0f || dy != 0f;
		if (go.GetComponentInParent<UIRect>() != null)
		{
			Vector3 at = OnScreen(go);
			if (go.GetComponents<Component>().All(c => c is Transform || c is UIWidget) && go.transform.parent != null && go.transform.parent.GetComponentInParent<Collider>() != null)
				go = go.transform.parent.GetComponentInParent<Collider>().gameObject;
			Input.SimulateMouse(at, false);
			UICamera.Notify(go, "OnPress", true);
			for (int i = 0; moves && i < DragFrames; i++) { Runtime.Run(1); at += (Vector3)step; Input.SimulateMouse(at, false); UICamera.Notify(go, "OnDrag", step); }
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(moves ? UICamera.hoveredObject : go, moves ? "OnDrop" : "OnClick", moves ? go : null);
		}
		else
		{
			Camera cam = Camera.main;
			if (cam == null) { output.WriteLine("? no main camera for " + target); return; }
			Collider col = go.GetComponentInChildren<Collider>() ?? go.GetComponentInParent<Collider>();
			Vector3 at = cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
			if (at.z <= 0f || at.x < 0f || at.y < 0f || at.x > Screen.width || at.y > Screen.height) { output.WriteLine("? not on the screen: " + target); return; }
			at.z = 0f;
			Touch(at, true);
			Runtime.Run(1);
			for (int i = 0; moves && i < DragFrames; i++) { at += (Vector3)step; Touch(at, true); Runtime.Run(1); }
			Touch(at, false);
		}
		Runtime.Run(FramesAfterInput);
	}

	// Where an NGUI object lies on the screen of the UI camera that shows it (the one it lies under, else NGUI's for its layer).
	static Vector3 OnScreen(GameObject go)
	{
		UICamera ui = go.GetComponentInParent<UICamera>() ?? UICamera.FindCameraForLayer(go.layer) ?? UICamera.list.FirstOrDefault();
		Vector3 at = ui != null ? ui.cachedCamera.WorldToScreenPoint(go.transform.position) : Input.mousePosition;
		at.z = 0f;
		return at;
	}

	// The finger at a screen point through Input; NGUI casts it through its cameras too, and what it hits (no widget: a 3D object in the open) is its last hit.
	static void Touch(Vector3 at, bool down)
	{
		Input.SimulateMouse(at, down);
		if (!UICamera.Raycast(at, out UICamera.lastHit)) UICamera.hoveredObject = null;
	}

	// "type <name> <text>" (a name with spaces in quotes): the UIInput of that object (tap, value, Submit); else the IMGUI field of that name.
	// While a touch keyboard is open, it takes the whole text, as a phone's keyboard does, and is done.
	void Type(string arg)
	{
		if (TouchScreenKeyboard.visible)
		{
			TouchScreenKeyboard.Current.Finish(arg);
			Runtime.Run(FramesAfterInput);
			return;
		}
		string name, text;
		if (arg.StartsWith("\"") && arg.IndexOf('"', 1) > 0) { int q = arg.IndexOf('"', 1); name = arg.Substring(1, q - 1); text = arg.Substring(q + 1).TrimStart(); }
		else { int sp = arg.IndexOf(' '); name = sp < 0 ? arg : arg.Substring(0, sp); text = sp < 0 ? "" : arg.Substring(sp + 1); }
		GameObject go = Find(name, typeof(UIInput));
		if (go != null)
		{
			Input.SimulateMouse(OnScreen(go), false);
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			UIInput input = go.GetComponent<UIInput>();
			input.value = text;
			input.Submit();
		}
		else if (GUIRecorder.Controls.Any(c => c.Name == name)) GUIRecorder.Type(name, text);
		else { output.WriteLine("? no input field: " + name); return; }
		Runtime.Run(FramesAfterInput);
	}

	/// <summary>The active object whose path ends with <paramref name="target"/> (a name, or "Parent/Child"), holding <paramref name="with"/> if given.
	/// Several match: the last in hierarchy order (roots in load order, depth first), as the UI loaded last lies on top.</summary>
	public static GameObject Find(string target, Type with)
	{
		string[] want = target.Trim('/').Split('/');
		GameObject found = null;
		foreach (GameObject go in Active())
		{
			if (with != null && go.GetComponent(with) == null) continue;
			Transform t = go.transform;
			int i = want.Length - 1;
			for (; i >= 0 && t != null && t.name == want[i]; i--) t = t.parent;
			if (i < 0) found = go;
		}
		return found;
	}

	static IEnumerable<GameObject> Active()
	{
		foreach (GameObject root in Runtime.Roots)
			foreach (GameObject go in Below(root.transform)) yield return go;
	}

	static IEnumerable<GameObject> Below(Transform t)
	{
		if (!t.gameObject.activeSelf) yield break;
		yield return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
			foreach (GameObject go in Below(t.GetChild(i))) yield return go;
	}

	/// <summary>The screen as text: the scene, then per active root the visible NGUI widgets, buttons and inputs as an indented tree, then the IMGUI controls of the last frame.</summary>
	public string Show()
	{
		var sb = new StringBuilder();
		sb.Append("scene ").Append(Scene).Append(", frame ").Append(Time.frameCount).Append('\n');
		foreach (GameObject root in Runtime.Roots) Describe(root.transform, 0, sb);
		foreach (GUIControl c in GUIRecorder.Controls) sb.Append("gui ").Append(c).Append('\n');
		foreach (string call in AndroidJavaObject.Calls) sb.Append("android ").Append(call).Append('\n');
		return sb.ToString();
	}

	static bool Describe(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return false;
		string what = What(t.gameObject);
		var below = new StringBuilder();
		bool any = false;
		for (int i = 0; i < t.childCount; i++) any |= Describe(t.GetChild(i), depth + 1, below);
		if (what.Length == 0 && !any) return false;
		sb.Append(' ', depth * 2).Append(t.name).Append(what.Length > 0 ? ": " + what : "").Append('\n').Append(below);
		return true;
	}

	static string What(GameObject go)
	{
		var parts = new List<string>();
		foreach (UIWidget w in go.GetComponents<UIWidget>())
		{
			if (!w.isVisible) continue;
			if (w is UILabel) parts.Add("label \"" + ((UILabel)w).text.Replace("\n", "\\n") + "\"");
			else if (w is UISprite) parts.Add(("sprite " + ((UISprite)w).spriteName).TrimEnd());
			else if (w is UITexture) parts.Add(("texture " + (((UITexture)w).mainTexture != null ? ((UITexture)w).mainTexture.name : "")).TrimEnd());
		}
		UIInput input = go.GetComponent<UIInput>();
		if (input != null && input.enabled) parts.Add("input \"" + input.value + "\"");
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null && toggle.enabled) parts.Add("toggle " + (toggle.value ? "on" : "off"));
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (bar != null && bar.enabled) parts.Add("slider " + bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		Collider col = go.GetComponent<Collider>();
		UIButton button = go.GetComponent<UIButton>();
		bool clickable = button != null || go.GetComponent<UIEventListener>() != null || go.GetComponent<UIButtonMessage>() != null
			|| col != null && go.GetComponentInParent<UIRect>() != null;
		if (clickable && input == null && toggle == null)
			parts.Add(Off(go) ? "button off" : "button");
		return string.Join(", ", parts);
	}

	// Runtime.SceneBuilder: the scene's root objects and their components; then what the scene sets in the inspector (UIManager's camera).
	static void BuildScene(string scene)
	{
		string[] lines;
		if (!Scenes.TryGetValue(scene, out lines)) return;
		var made = new Dictionary<string, GameObject>();
		foreach (string line in lines)
		{
			int colon = line.IndexOf(':');
			string path = colon < 0 ? line : line.Substring(0, colon);
			int slash = path.LastIndexOf('/');
			var go = new GameObject(path.Substring(slash + 1));
			if (slash >= 0) go.transform.SetParent(made[path.Substring(0, slash)].transform, false);
			made[path] = go;
			if (colon < 0) continue;
			foreach (string entry in line.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
			{
				// "Type(field=value; ...)": the values the scene's inspector holds
				int paren = entry.IndexOf('(');
				string name = paren < 0 ? entry : entry.Substring(0, paren).Trim();
				Type type = FindType(name);
				if (type == null) { Debug.LogError("Player: scene " + scene + ": no component type " + name); continue; }
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				if (paren < 0) continue;
				foreach (string[] kv in entry.Substring(paren + 1).TrimEnd(')').Split(';').Select(v => v.Split('=')))
				{
					FieldInfo f = type.GetField(kv[0].Trim());
					PropertyInfo p = f == null ? type.GetProperty(kv[0].Trim()) : null;
					Type ft = f != null ? f.FieldType : p.PropertyType;
					float[] xyz = ft == typeof(Vector3) ? kv[1].Trim().Split(' ').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray() : null;
					object v = ft.IsEnum ? Enum.Parse(ft, kv[1].Trim()) : xyz != null ? new Vector3(xyz[0], xyz[1], xyz[2]) : Convert.ChangeType(kv[1].Trim(), ft, System.Globalization.CultureInfo.InvariantCulture);
					if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
				}
			}
		}
		foreach (GameObject go in made.Values)
			foreach (Component ui in go.GetComponents<Component>().Where(c => c.GetType().Name == "UIManager"))
			{
				UICamera cam = ui.GetComponentInChildren<UICamera>();
				ui.GetType().GetField("uiCamera").SetValue(ui, cam);
				ui.GetType().GetField("camTransform").SetValue(ui, cam != null ? cam.transform : null);
			}
	}

	static Type FindType(string name)
	{
		foreach (Assembly a in new[] { "Game", "Plugins", "UnityEngine" }.Select(Assembly.Load))
		{
			Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
			if (t != null) return t;
		}
		return null;
	}
}
