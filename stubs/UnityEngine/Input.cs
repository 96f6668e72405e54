// Stand-in for Unity's Input (UnityEngine): keys, mouse and touches fed by the Player through SimulateKey and SimulateMouse; the touch keyboard it types into.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
	public struct LocationInfo
	{
		public float latitude { get; set; }
		public float longitude { get; set; }
	}
	public sealed class LocationService
	{
		public bool isEnabledByUser => false;
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData => new LocationInfo();
		/// <summary>
		/// Start fails at once, so no location data ever arrives; Unity moves through Initializing
		/// toward Running when the user allows location.
		/// </summary>
		public void Start() { status = LocationServiceStatus.Failed; }
		public void Start(float desiredAccuracyInMeters) => Start();
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) => Start();
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public sealed class Input
	{
		static readonly Dictionary<KeyCode, int> keyFrame = new Dictionary<KeyCode, int>();
		static int mouseDownFrame = -10, mouseUpFrame = -10, mouseMoveFrame = -10;
		static bool mouseHeld;
		static Vector3 mousePos, mousePrev;
		static int Frame => Time.frameCount;

		internal static void Reset() { keyFrame.Clear(); mouseDownFrame = mouseUpFrame = mouseMoveFrame = -10; mouseHeld = false; mousePos = mousePrev = Vector3.zero; }
		/// <summary>Presses a key: down in the coming frame, up in the one after.</summary>
		public static void SimulateKey(KeyCode key) { keyFrame[key] = Frame; }
		/// <summary>Moves the mouse (the first touch on a phone platform) to pos, pressed or not, for the coming frame.</summary>
		public static void SimulateMouse(Vector3 pos, bool down)
		{
			mousePrev = mousePos; mousePos = pos; mouseMoveFrame = Frame;
			if (down && !mouseHeld) { mouseHeld = true; mouseDownFrame = Frame; }
			else if (!down && mouseHeld) { mouseHeld = false; mouseUpFrame = Frame; }
		}

		public static bool GetKeyDown(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? GetMouseButtonDown(key - KeyCode.Mouse0) : keyFrame.TryGetValue(key, out int f) && f == Frame;
		/// <summary>
		/// Keyboard keys count as held only in the frame they were pressed, so GetKey equals
		/// GetKeyDown here; Unity stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? GetMouseButton(key - KeyCode.Mouse0) : GetKeyDown(key);
		public static bool GetKeyUp(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? GetMouseButtonUp(key - KeyCode.Mouse0) : keyFrame.TryGetValue(key, out int f) && f == Frame - 1;
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
		public static bool GetKey(string name) => GetKey(KeyFromName(name));
		public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
		static readonly Dictionary<string, KeyCode> named = new Dictionary<string, KeyCode>
		{
			{ "space", KeyCode.Space }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter }, { "escape", KeyCode.Escape }, { "backspace", KeyCode.Backspace },
			{ "tab", KeyCode.Tab }, { "delete", KeyCode.Delete }, { "insert", KeyCode.Insert }, { "home", KeyCode.Home }, { "end", KeyCode.End },
			{ "page up", KeyCode.PageUp }, { "page down", KeyCode.PageDown }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
			{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift },
			{ "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
		};
		internal static KeyCode KeyThisFrame() => keyFrame.Where(k => k.Value == Frame).Select(k => k.Key).FirstOrDefault();
		internal static KeyCode KeyFromName(string name)
		{
			string n = (name ?? "").ToLowerInvariant();
			if (named.TryGetValue(n, out KeyCode k)) return k;
			if (n.Length == 1 && n[0] >= 32 && n[0] < 127 && Enum.IsDefined(typeof(KeyCode), (int)n[0])) return (KeyCode)n[0];
			if (n.Length > 1 && n[0] == 'f' && int.TryParse(n.Substring(1), out int fn) && fn >= 1 && fn <= 15) return KeyCode.F1 + fn - 1;
			if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int mb) && mb >= 0 && mb <= 6) return KeyCode.Mouse0 + mb;
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			if (Enum.TryParse(name, true, out KeyCode byName)) return byName;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>
		/// Only button 0 exists in this stub, so other buttons always give false, while Unity
		/// reports each mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && (mouseHeld || mouseDownFrame == Frame);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDownFrame == Frame;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUpFrame == Frame;
		public static Vector3 mousePosition => mousePos;

		static bool Phone => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		public static Touch[] touches
		{
			get
			{
				// Touches come only from the simulated mouse on an Android or iPhone platform, as
				// at most one finger with tapCount 1; Unity reads the real touchscreen.
				if (!Phone || !(mouseHeld || mouseUpFrame == Frame)) return new Touch[0];
				TouchPhase ph = mouseDownFrame == Frame ? TouchPhase.Began : mouseUpFrame == Frame ? TouchPhase.Ended : mouseMoveFrame == Frame && mousePos != mousePrev ? TouchPhase.Moved : TouchPhase.Stationary;
				Vector2 delta = mouseMoveFrame == Frame && ph != TouchPhase.Began ? (Vector2)(mousePos - mousePrev) : Vector2.zero;
				return new[] { new Touch { fingerId = 0, position = mousePos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = ph } };
			}
		}
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		static float Axis(KeyCode neg, KeyCode neg2, KeyCode pos, KeyCode pos2) => (GetKey(pos) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg) || GetKey(neg2) ? 1f : 0f);
		/// <summary>
		/// Horizontal and Vertical jump straight to -1, 0 or 1 with no smoothing, and the scroll
		/// wheel always reads 0; Unity's GetAxis eases keyboard axes toward their target and reads
		/// the wheel.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
				case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
				case "Mouse X": return mouseMoveFrame == Frame ? (mousePos.x - mousePrev.x) * 0.1f : 0f;
				case "Mouse Y": return mouseMoveFrame == Frame ? (mousePos.y - mousePrev.y) * 0.1f : 0f;
				case "Mouse ScrollWheel": return 0f;
				default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}
		static bool Button(string name, Func<KeyCode, bool> key, Func<int, bool> mouse)
		{
			switch (name)
			{
				case "Horizontal": return key(KeyCode.LeftArrow) || key(KeyCode.RightArrow) || key(KeyCode.A) || key(KeyCode.D);
				case "Vertical": return key(KeyCode.UpArrow) || key(KeyCode.DownArrow) || key(KeyCode.W) || key(KeyCode.S);
				case "Fire1": return mouse(0) || key(KeyCode.LeftControl);
				case "Jump": return key(KeyCode.Space);
				case "Submit": return key(KeyCode.Return) || key(KeyCode.KeypadEnter);
				case "Cancel": return key(KeyCode.Escape);
				default: throw new ArgumentException("Input Button " + name + " is not setup.");
			}
		}
		public static bool GetButtonDown(string name) => Button(name, GetKeyDown, GetMouseButtonDown);

		/// <summary>
		/// A fixed value here; Unity reports the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration => new Vector3(0f, 0f, -1f);
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static LocationService location { get; } = new LocationService();
	}

	public sealed class TouchScreenKeyboard
	{
		/// <summary>The keyboard the code opened last, for the Player to type into.</summary>
		public static TouchScreenKeyboard Current { get; private set; }
		public static bool visible => Current != null && Current.active;
		public string text { get; set; }
		public bool done { get; private set; }
		public bool active { get; set; }
		public TouchScreenKeyboardType type { get; private set; }
		/// <summary>The Player types the text and presses the keyboard's done key: it closes.</summary>
		public void Finish(string typed) { text = typed; done = true; active = false; }
		public static TouchScreenKeyboard Open(string text) => Open(text, TouchScreenKeyboardType.Default, true, false, false, false, "");
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => Open(text, keyboardType, true, false, false, false, "");
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) => Open(text, keyboardType, autocorrection, false, false, false, "");
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) => Open(text, keyboardType, autocorrection, multiline, false, false, "");
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) => Open(text, keyboardType, autocorrection, multiline, secure, false, "");
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) => Open(text, keyboardType, autocorrection, multiline, secure, alert, "");
		/// <summary>
		/// Every option after keyboardType is ignored and nothing is shown; Unity opens the
		/// platform keyboard with them.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
			=> Current = new TouchScreenKeyboard { text = text ?? "", type = keyboardType, active = true };
	}
}
