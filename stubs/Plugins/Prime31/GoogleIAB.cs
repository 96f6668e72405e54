// Stand-in for Prime31's GoogleIAB (Google Play billing): answers unpaid; a purchase fails unless a test's own call sets it to succeed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GoogleIAB
{
	static bool purchaseSucceeds;
	static int orders;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	public static string publickey { get; private set; } = "";

	// A new start (the engine's reset) finds the store as a new device does: nothing owned.
	static GoogleIAB() { UnityEngine.Runtime.Resetting += () => { owned.Clear(); orders = 0; }; }

	// For tests only: nothing in the stand-ins or in any start path calls it.
	public static void TestSetPurchaseSucceeds(bool succeeds) { purchaseSucceeds = succeeds; }

	public static void init(string publicKey)
	{
		publickey = publicKey;
		GoogleIABManager.Post(GoogleIABManager.FireBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		var purchases = owned.Where(p => skus.Contains(p.productId)).ToList();
		GoogleIABManager.Post(() => GoogleIABManager.FireQueryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku)
	{
		if (!purchaseSucceeds)
		{
			GoogleIABManager.Post(() => GoogleIABManager.FirePurchaseFailed("Purchase of " + sku + " failed: the store answers unpaid"));
			return;
		}
		long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string orderId = "GPA.test-" + (++orders).ToString("D4");
		var purchase = new GooglePurchase
		{
			productId = sku,
			orderId = orderId,
			purchaseTime = time,
			originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + time + "}",
			signature = ""
		};
		owned.Add(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.FirePurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku)
	{
		var purchase = owned.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.FireConsumePurchaseFailed("Consume of " + sku + " failed: not owned"));
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.FireConsumePurchaseSucceeded(purchase));
	}
}
