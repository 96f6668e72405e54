// Stand-in for Naver's NIAPUnityPlugin (Naver in-app purchase): answers unpaid; a payment fails unless a test's own call sets it to succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NIAPUnityPlugin : MonoBehaviour
{
	static NIAPUnityPlugin current;
	static bool paymentSucceeds;

	public event Action<string> onPaymentCompleted;
	public event Action<string, string> onPaymentFailed;

	readonly Queue<Action> pending = new Queue<Action>();

	public static NIAPUnityPlugin instance
	{
		get
		{
			if (!current)
			{
				var go = new GameObject("NIAPUnityPlugin");
				DontDestroyOnLoad(go);
				current = go.AddComponent<NIAPUnityPlugin>();
			}
			return current;
		}
	}

	// For tests only: nothing in the stand-ins or in any start path calls it.
	public static void TestSetPaymentSucceeds(bool succeeds) { paymentSucceeds = succeeds; }

	public void requestPayment(string productCode, int price, string extra)
	{
		if (paymentSucceeds)
			pending.Enqueue(() => { if (onPaymentCompleted != null) onPaymentCompleted(productCode); });
		else
			pending.Enqueue(() => { if (onPaymentFailed != null) onPaymentFailed(productCode, "Payment failed: the store answers unpaid"); });
	}

	void Update()
	{
		int count = pending.Count;
		for (int i = 0; i < count; i++)
			pending.Dequeue()();
	}
}
