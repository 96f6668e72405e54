// Stand-in for Unity's IMGUI (UnityEngine): GUI, GUILayout, styles and Event; controls are recorded per frame and answer the Player's clicks and typing (GUIRecorder).
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	/// <summary>One IMGUI control drawn in a frame.</summary>
	public sealed class GUIControl
	{
		public string Kind, Text, Name, Value;
		public Rect Rect;
		public override string ToString() => $"[{Kind}] {Text}" + (Name != null ? $" #{Name}" : "") + (Value != null ? $" = {Value}" : "");
	}

	/// <summary>Records the IMGUI controls of each frame and feeds them the Player's clicks (by text) and typing (by control name).</summary>
	public static class GUIRecorder
	{
		static List<GUIControl> building = new List<GUIControl>(), last = new List<GUIControl>();
		static readonly List<string> queuedClicks = new List<string>();
		static List<string> clicks = new List<string>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static int fieldIndex;
		internal static string nextName, focused;
		public static IReadOnlyList<GUIControl> Controls => last;
		public static void Click(string text) { queuedClicks.Add(text); }
		public static void Type(string name, string value) { typed[name] = value; }
		public static void BeginFrame()
		{
			building = new List<GUIControl>(); fieldIndex = 0; nextName = null;
			clicks = queuedClicks.ToList(); queuedClicks.Clear();
			GUI.changed = false;
			Event.current = Event.FromInput();
		}
		public static void EndFrame() { last = building; clicks.Clear(); Event.current = new Event { type = EventType.Layout }; }
		static string TakeName() { var n = nextName; nextName = null; return n; }
		internal static GUIControl Add(string kind, Rect r, string text, string value = null, string name = null)
		{
			var c = new GUIControl { Kind = kind, Rect = r, Text = text ?? "", Value = value, Name = name ?? TakeName() };
			building.Add(c);
			return c;
		}
		internal static bool Clicked(string text)
		{
			if (!GUI.enabled || string.IsNullOrEmpty(text)) return false;
			int i = clicks.IndexOf(text);
			if (i < 0) return false;
			clicks.RemoveAt(i);
			return true;
		}
		internal static string Field(string kind, Rect r, string value, int maxLength)
		{
			string name = TakeName() ?? "field" + fieldIndex;
			fieldIndex++;
			if (GUI.enabled && typed.TryGetValue(name, out string t))
			{
				typed.Remove(name); focused = name;
				if (maxLength > 0 && t.Length > maxLength) t = t.Substring(0, maxLength);
				if (t != value) GUI.changed = true;
				value = t;
			}
			Add(kind, r, name, value ?? "", name);
			return value;
		}
		internal static bool TypedNumber(string name, out float f) { f = 0f; if (name == null || !typed.TryGetValue(name, out string t) || !float.TryParse(t, out f)) return false; typed.Remove(name); return true; }
	}

	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public GUIContent(string text) { this.text = text ?? ""; }
		internal static string Text(GUIContent c) => c == null ? "" : !string.IsNullOrEmpty(c.text) ? c.text : c.image != null ? c.image.name : "";
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public Rect Remove(Rect r) => Rect.MinMaxRect(r.xMin + left, r.yMin + top, r.xMax - right, r.yMax - bottom);
	}

	public class GUIStyle
	{
		public static GUIStyle none { get; } = new GUIStyle { name = "none" };
		public string name { get; set; } = "";
		public RectOffset padding { get; set; } = new RectOffset();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; font = other.font; fontSize = other.fontSize; wordWrap = other.wordWrap;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
		}
		int Size => fontSize > 0 ? fontSize : 13;
		float LineHeight => Mathf.Round(Size * 1.2f);
		float TextWidth(string line) => line.Sum(ch => ch < 128 ? Size * 0.55f : Size * 1f);
		static string[] Lines(GUIContent c) => (c?.text ?? "").Split('\n');
		public Vector2 CalcSize(GUIContent content)
		{
			var lines = Lines(content);
			float w = lines.Max(l => TextWidth(l)), h = lines.Length * LineHeight;
			if (content?.image != null) { w += content.image.width; h = Mathf.Max(h, content.image.height); }
			return new Vector2(Mathf.Ceil(w) + padding.horizontal, h + padding.vertical);
		}
		public float CalcHeight(GUIContent content, float width)
		{
			float inner = Mathf.Max(1f, width - padding.horizontal);
			int n = Lines(content).Sum(l => wordWrap ? Math.Max(1, Mathf.CeilToInt(TextWidth(l) / inner)) : 1);
			return n * LineHeight + padding.vertical;
		}
		public override string ToString() => $"GUIStyle '{name}'";
	}

	public sealed class GUISkin : ScriptableObject
	{
		public Font font { get; set; }
		public GUIStyle box { get; set; } = new GUIStyle { name = "box", padding = new RectOffset(4, 4, 4, 4) };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label", wordWrap = true, padding = new RectOffset(0, 0, 3, 3) };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield", padding = new RectOffset(3, 3, 3, 3) };
		public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea", wordWrap = true, padding = new RectOffset(3, 3, 3, 3) };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button", padding = new RectOffset(6, 6, 3, 3) };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle", padding = new RectOffset(15, 0, 3, 0) };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window", padding = new RectOffset(8, 8, 18, 8) };
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName)
		{
			var s = new[] { box, label, textField, textArea, button, toggle, window }.Concat(customStyles ?? new GUIStyle[0])
				.FirstOrDefault(x => x != null && string.Equals(x.name, styleName, StringComparison.OrdinalIgnoreCase));
			if (s == null) { Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'"); return GUIStyle.none; }
			return s;
		}
	}

	public sealed class GUILayoutOption { }

	public class GUI
	{
		public delegate void WindowFunction(int id);
		static GUISkin defaultSkin, current;
		public static GUISkin skin
		{
			get { if (current == null) { if (defaultSkin == null) { defaultSkin = ScriptableObject.CreateInstance<GUISkin>(); defaultSkin.name = "GameSkin"; defaultSkin.font = new Font("Arial"); } current = defaultSkin; } return current; }
			set { current = value; }
		}
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect r, string text) => GUIRecorder.Add("label", r, text);
		/// <summary>
		/// The style argument is ignored here, as in the other style overloads below; Unity draws
		/// and sizes the control with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) => Label(r, text);
		public static void Box(Rect r, string text) => GUIRecorder.Add("box", r, text);
		public static void DrawTexture(Rect r, Texture image) => GUIRecorder.Add("texture", r, image?.name);

		/// <summary>
		/// A hit comes only from a click queued through GUIRecorder.Click whose text equals this
		/// button's text. Each queued click is used once per frame and never while GUI.enabled is
		/// false. Unity tests the mouse against the rect instead.
		/// </summary>
		public static bool Button(Rect r, string text) { bool hit = GUIRecorder.Clicked(text); GUIRecorder.Add("button", r, text); return hit; }
		public static bool Button(Rect r, string text, GUIStyle style) => Button(r, text);
		public static bool Toggle(Rect r, bool value, string text)
		{
			if (GUIRecorder.Clicked(text)) { value = !value; changed = true; }
			GUIRecorder.Add("toggle", r, text, value ? "on" : "off");
			return value;
		}
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) => Toggle(r, value, text);
		public static int Toolbar(Rect r, int selected, string[] texts)
		{
			for (int i = 0; i < texts.Length; i++) if (i != selected && GUIRecorder.Clicked(texts[i])) { selected = i; changed = true; break; }
			GUIRecorder.Add("toolbar", r, string.Join("|", texts), selected >= 0 && selected < texts.Length ? texts[selected] : "");
			return selected;
		}

		/// <summary>
		/// The text changes only when GUIRecorder.Type holds a value for this control's name, which
		/// is the pending control name or "field" plus the field's index in the frame. Unity takes
		/// the text from the keyboard.
		/// </summary>
		public static string TextField(Rect r, string text) => GUIRecorder.Field("textfield", r, text, -1);
		public static string TextArea(Rect r, string text) => GUIRecorder.Field("textarea", r, text, -1);
		/// <summary>
		/// maskChar is ignored and the plain password is recorded as the control's value, whereas
		/// Unity shows mask characters.
		/// </summary>
		public static string PasswordField(Rect r, string password, char maskChar) => GUIRecorder.Field("password", r, password, -1);
		/// <summary>
		/// Unity moves the thumb with the mouse. Here the value changes only when a number was
		/// typed under the pending control name, and it is clamped to the range.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue)
		{
			if (GUIRecorder.TypedNumber(GUIRecorder.nextName, out float f)) { f = Mathf.Clamp(f, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue)); if (f != value) changed = true; value = f; }
			GUIRecorder.Add("slider", r, "", value.ToString("0.###"));
			return value;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string text) { GUIRecorder.Add("window", r, text, null, "window" + id); func?.Invoke(id); return r; }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content) => Window(id, r, func, GUIContent.Text(content));
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content, GUIStyle style) => Window(id, r, func, content);
		/// <summary>
		/// This and BringWindowToFront do nothing here, whereas Unity activates the window or moves
		/// it in front of the others.
		/// </summary>
		public static void FocusWindow(int windowID) { }
		public static void BringWindowToFront(int windowID) { }
		/// <summary>
		/// Returns the given scroll position unchanged and ignores both rects, so nothing is
		/// scrolled or clipped, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Rect r, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
		public static void EndScrollView() { }

		public static void SetNextControlName(string name) { GUIRecorder.nextName = name; }
		public static string GetNameOfFocusedControl() => GUIRecorder.focused ?? "";
		public static void FocusControl(string name) { GUIRecorder.focused = name; }
	}

	public class GUILayout
	{
		/// <summary>
		/// The options are ignored and the button gets an empty rect, where Unity gives it a place
		/// in its automatic layout.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(new Rect(), text);
	}

	public sealed class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Layout };
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public EventModifiers modifiers { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
		public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag;
		public void Use() { type = EventType.Used; }
		public static Event KeyboardEvent(string key)
		{
			var e = new Event { type = EventType.KeyDown };
			string k = key ?? "";
			foreach (var (c, m) in new[] { ('^', EventModifiers.Control), ('%', EventModifiers.Command), ('#', EventModifiers.Shift), ('&', EventModifiers.Alt) })
				while (k.Length > 1 && k[0] == c) { e.modifiers |= m; k = k.Substring(1); }
			e.keyCode = Input.KeyFromName(k);
			return e;
		}
		internal static Event FromInput()
		{
			var mp = Input.mousePosition;
			var e = new Event { type = EventType.Repaint, mousePosition = new Vector2(mp.x, Screen.height - mp.y) };
			if (Input.GetMouseButtonDown(0)) { e.type = EventType.MouseDown; }
			else if (Input.GetMouseButtonUp(0)) { e.type = EventType.MouseUp; }
			else { var k = Input.KeyThisFrame(); if (k != KeyCode.None) { e.type = EventType.KeyDown; e.keyCode = k; e.character = k >= KeyCode.Space && k <= KeyCode.Z ? (char)k : '\0'; } }
			return e;
		}
		public override bool Equals(object obj)
		{
			var o = obj as Event;
			if (o == null || o.type != type || o.modifiers != modifiers) return false;
			return isKey ? o.keyCode == keyCode : !isMouse || o.mousePosition == mousePosition;
		}
		public override int GetHashCode() => (int)type ^ ((int)keyCode << 8);
		public override string ToString() => $"Event:{type}";
	}
}
