// Stand-in for Unity's Application (UnityEngine): platform and paths from the Runtime settings, levels, quit, URLs, log callback.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15
	}

	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, Unknown = 42 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;

		public static RuntimePlatform platform => Runtime.Platform;
		public static bool isPlaying => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always Korean here, whatever the machine's language, whereas Unity reports the operating
		/// system's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.Korean;

		static string Folder(string sub) => Directory.CreateDirectory(Path.Combine(Runtime.DataPath, sub)).FullName;
		public static string dataPath => Folder("Data");
		public static string persistentDataPath => Folder("Persistent");
		public static string temporaryCachePath => Folder("Cache");

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel => Runtime.LevelPending;
		public static void LoadLevel(string name) => Runtime.RequestLevel(name);
		public static AsyncOperation LoadLevelAsync(string name) => Runtime.RequestLevel(name);

		public static void Quit() => Runtime.QuitRequested = true;
		/// <summary>
		/// Only records the URL in Runtime.OpenedUrls, whereas Unity hands it to the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url) => Runtime.OpenedUrls.Add(url);
		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename.TrimStart('/')), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
	}
}
