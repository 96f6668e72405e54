// Stand-in for Unity's ScriptableObject (UnityEngine): data objects made by CreateInstance (Awake and OnEnable run).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			Runtime.CallMagic(o, "Awake");
			Runtime.CallMagic(o, "OnEnable");
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	}
}
