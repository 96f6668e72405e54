// Stand-in for Unity's Android Java bridge (UnityEngine): no Java here; calls do nothing and return default, objects asked for are blank bridges.
using System;
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public string className { get; }
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		static T Blank<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => Blank<T>(methodName);
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => Blank<T>(methodName);
		public T Get<T>(string fieldName) => Blank<T>(fieldName);
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) => Blank<T>(fieldName);
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
