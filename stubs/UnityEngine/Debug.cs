// Stand-in for Unity's Debug (UnityEngine): logs to stderr and to the Application log callback; LogType.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public sealed class Debug
	{
		static bool inCallback;

		/// <summary>
		/// Always false in this stub, while Unity returns true in the Editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Write(LogType.Log, message, "");
		public static void LogWarning(object message) => Write(LogType.Warning, message, "");
		public static void LogError(object message) => Write(LogType.Error, message, "");
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

		static void Write(LogType type, object message, string stackTrace)
		{
			var text = message?.ToString() ?? "Null";
			Console.Error.WriteLine("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
			var cb = Application.logCallback;
			if (cb == null || inCallback) return;
			inCallback = true;
			try { cb(text, stackTrace, type); } finally { inCallback = false; }
		}
	}
}
