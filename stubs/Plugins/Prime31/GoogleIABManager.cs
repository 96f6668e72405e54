// Stand-in for Prime31's GoogleIABManager: the billing events, raised on the next frame as the store's answers arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	static readonly Queue<Action> pending = new Queue<Action>();

	internal static void Post(Action answer)
	{
		if (!instance)
		{
			var go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoogleIABManager>();
		}
		pending.Enqueue(answer);
	}

	void Update()
	{
		int count = pending.Count;
		for (int i = 0; i < count; i++)
			pending.Dequeue()();
	}

	// A listener destroyed without its OnDisable (the Player restarting the game in one process) hears nothing, as in Unity.
	static T Live<T>(T handlers) where T : Delegate
	{
		if (handlers == null) return null;
		Delegate live = null;
		foreach (Delegate d in handlers.GetInvocationList())
			if (!(d.Target is UnityEngine.Object o) || o) live = Delegate.Combine(live, d);
		return (T)live;
	}

	internal static void FireBillingSupported() { Live(billingSupportedEvent)?.Invoke(); }
	internal static void FireQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { Live(queryInventorySucceededEvent)?.Invoke(purchases, skus); }
	internal static void FirePurchaseSucceeded(GooglePurchase purchase) { Live(purchaseSucceededEvent)?.Invoke(purchase); }
	internal static void FirePurchaseFailed(string error) { Live(purchaseFailedEvent)?.Invoke(error); }
	internal static void FireConsumePurchaseSucceeded(GooglePurchase purchase) { Live(consumePurchaseSucceededEvent)?.Invoke(purchase); }
	internal static void FireConsumePurchaseFailed(string error) { Live(consumePurchaseFailedEvent)?.Invoke(error); }
}
