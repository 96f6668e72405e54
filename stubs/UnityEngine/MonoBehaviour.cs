// Stand-in for Unity's MonoBehaviour (UnityEngine): lifecycle state, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Runtime.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutine.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) => Coroutine.Stop(this, c => c.methodName == methodName);
		public void StopAllCoroutines() => Coroutine.StopAll(this);

		public void Invoke(string methodName, float time) => Invoker.Add(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoker.Add(this, methodName, time, repeatRate);
		public void CancelInvoke() => Invoker.Cancel(this, null);
		public void CancelInvoke(string methodName) => Invoker.Cancel(this, methodName);
		public bool IsInvoking(string methodName) => Invoker.IsInvoking(this, methodName);
	}
}
