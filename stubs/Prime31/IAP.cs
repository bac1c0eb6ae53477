// Stand-in for the Prime31 combined billing plugin (IAP, IAPProduct) on Google IAB: nothing is ever paid; the store
// answers each request on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string price;
	public string currencyCode;
}

public static class IAP
{
	// The store is never asked, so prices stay unknown (null) and the currency is the placeholder the game knows.
	const string UnknownCurrency = "???";

	static bool approveNext;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	// For tests only: the next purchase is paid. Nothing in the game or the start calls this.
	public static void ApproveNextPurchase()
	{
		approveNext = true;
	}

	public static void init(string androidPublicKey)
	{
		Debug.Log("IAP.init");
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		List<GoogleSkuInfo> skus = androidSkus.Select(id => new GoogleSkuInfo { productId = id }).ToList();
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
		Scheduler.Answer(() =>
		{
			GoogleIABManager.InventoryQueried(purchases, skus);
			completionHandler(skus.Select(s => new IAPProduct { productId = s.productId, currencyCode = UnknownCurrency }).ToList());
		});
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, false, completionHandler);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, true, completionHandler);
	}

	// Reports only what a test approved and kept (non-consumables); otherwise nothing is restored.
	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
		Scheduler.Answer(() =>
		{
			GoogleIABManager.InventoryQueried(purchases, new List<GoogleSkuInfo>());
			foreach (GooglePurchase p in purchases) completionHandler(p.productId);
		});
	}

	static void Purchase(string productId, bool keep, Action<bool, string> completionHandler)
	{
		bool paid = approveNext;
		approveNext = false;
		if (paid && keep) owned.Add(new GooglePurchase { productId = productId, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		Scheduler.Answer(() => completionHandler(paid, paid ? null : "Purchase of " + productId + " cancelled: no payment is taken here"));
	}
}
