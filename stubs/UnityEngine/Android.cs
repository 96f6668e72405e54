// Stand-in for Unity's Android Java bridge (UnityEngine): no Java here; calls are recorded (the device would show them), runOnUiThread runs
// its runnable, the device's id is answered, other values come back default and objects asked for are blank bridges.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		public string className { get; }
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		static T Blank<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		/// <summary>The calls made on Java objects, as "method(arg, ...)", for the Player and tests.</summary>
		public static readonly List<string> Calls = new List<string>();
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable run) { run(); return; }
			Calls.Add(methodName + "(" + string.Join(", ", args.Select(a => a is object[] arr ? string.Join(", ", arr) : a)) + ")");
		}
		// The game's activity answers CallUniqueID with the device's id, as the iPhone's native side hands it over.
		public T Call<T>(string methodName, params object[] args) => methodName == "CallUniqueID" && typeof(T) == typeof(string) ? (T)(object)SystemInfo.deviceUniqueIdentifier : Blank<T>(methodName);
		public T GetStatic<T>(string fieldName) => Blank<T>(fieldName);
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
