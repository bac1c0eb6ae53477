/*
 * Wraps an in-app purchase plugin: it starts the store, loads store prices into the game's
 * purchasable items, launches purchases, restores owned products and reports results to analytics.
 * GetInstance creates the single instance on its first call, hooks the inventory event,
 * initializes the plugin and requests product data. ExternalPayment records the item being bought
 * so that TrackEventOnPurchasedListener can report on it when the asynchronous purchase callback
 * fires. Restored or already purchased products are granted through GlobalPurchaseManager.Paid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class ExternalStore
{
	private const string ANDROID_PUBLIC_KEY = "YOUR_ANDROID_PUBLIC_KEY";
	private const bool TEST_EXTERNAL_PAYMENT_FREE = false;
	/// <summary>
	/// Set when ExternalPayment finds no connection, so callers can tell that case from a started
	/// purchase, since the method still returns true then.
	/// </summary>
	public bool connectionProblem;
	public static string currency = string.Empty;
	public static string currencyCode = "USD";
	/// <summary>
	/// Becomes true once a product request returns at least one product; until then each payment
	/// attempt requests the data again.
	/// </summary>
	public static bool externalPurchasesUpdated = false;
	
	private static ExternalStore externalStore;
	/// <summary>
	/// Written by ExternalPayment before a purchase starts and read later by the purchase callbacks
	/// for analytics; a newer purchase overwrites it.
	/// </summary>
	private static IPurchasableSimple lastPurchasableItemPurchased;
	
	public static ExternalStore GetInstance()
	{
		// The event handler, plugin init and product request run only on the first call, so the
		// handler is attached once.
		if (externalStore == null)
		{
			externalStore = new ExternalStore();
			
			GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) =>
        	{
	 			List<IPurchasable> purchasableItems = GlobalPurchaseManager.Instance.GetExternalStorePurchasables();
    			foreach(GooglePurchase purchase in purchases)
    			{
    				// Only purchased products are granted; each one is checked against every
    				// external store item, and each match goes to Paid with false.
    				if(purchase.purchaseState.Equals(GooglePurchase.GooglePurchaseState.Purchased))
    				{
    					string productId = purchase.productId;
    					foreach(IPurchasable item in purchasableItems)
    					{
     						if (productId.Equals(GlobalPurchaseManager.Instance.GetIDExternalStore(item)))
							{
								Debug.Log("Restored!!: " + item.GetFK() + " -- " + item.GetName());
								IData dataLocal = GlobalItemManager.Instance.GetSavedOrDefaultData(item.GetFK ());
								GlobalPurchaseManager.Instance.Paid(dataLocal, item, false);
	 						}
    					}
    				}
    			}
			};
			
			IAP.init(ANDROID_PUBLIC_KEY);
        	RequestProductData();
		}
		return externalStore;
	}

 
 
	public static void SetCurrency (string key)
	{
		// Runs only while no symbol is stored or when key is "???", so the first recognized code
		// wins: "EUR" stores "€", and a later "USD" call changes nothing. An unknown code stores
		// an empty string, which lets a later call set it again.
		if (currency.Equals(string.Empty) || key.Equals("???"))
		{
			string currencyLocal = key;
			
			if (key.Equals("EUR"))
            {
                    currencyLocal = "€";
            }
            else if (key.Equals("???"))
            {
                    currencyLocal = string.Empty;
            }
            else if (key.Equals("USD"))
            {
                    currencyLocal = "$";
            }
            else
            {
                    currencyLocal = string.Empty;
            }
			
			currency = currencyLocal;
		}
	}
	
	public bool ExternalPayment(Vector3 productCost, IPurchasable purchasableItem, OnPurchasedListener onPurchasedListener)
	{
		// True whenever the item belongs to the external store, even without a connection; false
		// means the item is paid some other way.
		bool exPayment = true;
		bool TEST_EXTERNAL_PAYMENT_FREE = false;
		
		if (GlobalPurchaseManager.Instance.IsAnExternalStorePaiment(purchasableItem))
		{	
			if(TEST_EXTERNAL_PAYMENT_FREE)
			{
				connectionProblem = false;
				lastPurchasableItemPurchased = (IPurchasableSimple)purchasableItem;
				
				onPurchasedListener.OnPurchased(exPayment);
				
				return exPayment;
			}
			
			if(!ConnectionUtils.ThereIsConnection())
			{
				connectionProblem = true;
				return exPayment;
			}
			
			connectionProblem = false;
			
			// Stored before the asynchronous purchase starts, so TrackEventOnPurchasedListener in
			// the callbacks reports on this item.
			lastPurchasableItemPurchased = (IPurchasableSimple)purchasableItem;
			
			if(!externalPurchasesUpdated)
			{
				RequestProductData();
			} 
			
			string productId = GlobalPurchaseManager.Instance.GetIDExternalStore(purchasableItem);
			
			if (GlobalPurchaseManager.Instance.IsConsumable(purchasableItem))
			{
				IAP.purchaseConsumableProduct(productId, (allOK, errorMessage) =>
		       	{
					onPurchasedListener.OnPurchased(allOK);
					TrackEventOnPurchasedListener(allOK);
					if(!allOK)
					{
						Debug.LogError(errorMessage);
					}
				});
			}
			else
			{
				int purchasableAmount = GlobalPurchaseManager.Instance.GetItemAmountByPurchasable(purchasableItem);
				// A non-consumable already owned (amount above zero) is not bought again: the
				// listener gets false at once and no store call is made.
				if (purchasableAmount == 0)
				{
					IAP.purchaseNonconsumableProduct(productId, (allOK, errorMessage) =>
			       	{
						onPurchasedListener.OnPurchased(allOK);
						TrackEventOnPurchasedListener(allOK);
						if(!allOK)
						{
							Debug.LogError(errorMessage);
						}
					});
				}
				else
				{
					onPurchasedListener.OnPurchased(false);
				}
				
			}
			
			// Runs for every external store attempt that gets past the connection check, the
			// already-owned case included.
			AnalyticsManager.GetInstance().TrackEventInitiatedCheckout((IPurchasableSimple)purchasableItem);
		}
		else
		{
			exPayment = false;
		}
		
		return exPayment;
	}
	
	public static void TrackEventOnPurchasedListener(bool allOK)
	{
		if(lastPurchasableItemPurchased != null)
		{
			if(allOK)
			{
				AnalyticsManager.GetInstance().NumberOfInapps++;

				Vector3 quantities = Vector3.zero;
				
				// Coins go into x for the "IGCPurchasable" type and into y for
				// "GolemCoinPurchasable"; any other type reports zero quantities.
				if(lastPurchasableItemPurchased.GetDataType().ToString() == "IGCPurchasable") {
					quantities = new Vector3(lastPurchasableItemPurchased.GetAmount(), 0, 0);
				}
				else if(lastPurchasableItemPurchased.GetDataType().ToString() == "GolemCoinPurchasable") {
					quantities = new Vector3(0, lastPurchasableItemPurchased.GetAmount(), 0);
				}
				
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.InApp, lastPurchasableItemPurchased.GetName(), quantities);
			}
				
			else
			{
				Debug.LogError("ERROR IN INAPP PURCHASE");
			}
			AnalyticsManager.GetInstance().TrackEventPurchased(lastPurchasableItemPurchased, allOK);
			AnalyticsManager.GetInstance().TrackEventInAppPurchase(lastPurchasableItemPurchased);
			// The price is sent in hundredths: a stored price of 1.99 becomes 199 through
			// CeilToInt.
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackRealMoneyPurchases(lastPurchasableItemPurchased.GetName(), allOK, currencyCode, Mathf.CeilToInt(lastPurchasableItemPurchased.GetPrice().z * 100));
		}
	}
	
	public static void RequestProductData()
	{
		List<IPurchasable> purchasableItems = GlobalPurchaseManager.Instance.GetExternalStorePurchasables();
		string[] ids = new string[purchasableItems.Count];
		string[] aliases = new string[purchasableItems.Count];
			
		for(int i = 0; i < purchasableItems.Count; i++)
		{
			ids[i] = GlobalPurchaseManager.Instance.GetIDExternalStore(purchasableItems[i]);
			aliases[i] = ids[i];
		}
		
		IAP.requestProductData(ids, aliases, (List<IAPProduct> completionHandler) =>
	    {
			// Fetched again because the callback runs later than the request.
			List<IPurchasable> purchasableItems2 = GlobalPurchaseManager.Instance.GetExternalStorePurchasables();
			if (completionHandler != null && completionHandler.Count > 0)
			{
				externalPurchasesUpdated = true;
				foreach (var product in completionHandler)
				{
					string productId = product.productId;
					
					foreach(IPurchasable item in purchasableItems2) 
					{	
						string IDExternalStore = GlobalPurchaseManager.Instance.GetIDExternalStore(item);
						if (IDExternalStore.Equals(productId))
						{
							currencyCode = product.currencyCode;
                        	SetCurrency(product.currencyCode);
	                        
	                        IPurchasableSimple itemSimple = ((IPurchasableSimple)item);
	                       	Vector3 itemPrice = itemSimple.GetPrice();
                            string productPrice = product.price;
                    		// Index 2 is the z component of the price vector; it stays unchanged
                    		// when the store returns no price string.
                    		float priceResult = itemPrice[2];
                            if (productPrice != null)
                            {
                                productPrice = productPrice.Replace(",", ".");
                                if (product.currencyCode != null)
                                {
                                    productPrice = productPrice.Replace("€", string.Empty);
                                }
                                // Example: "1,99" becomes "1.99" and parses to 1.99 with the
                                // invariant culture, whatever the device locale; "€" is removed
                                // only when a currency code is present.
                                priceResult = float.Parse(productPrice, CultureInfo.InvariantCulture);
                            }
	                        itemPrice[2] = priceResult;
	                        itemSimple.SetPrice(itemPrice);
						}

					}
				}
			}
		});
		
	}
	
	public void RestorePurchases(GameObject widget, InitWidgetWrapper<bool> initWidgetWrapperOnPurchase)
	{
		RequestProductData();
		bool restored = false;
		// restored is captured by the callback and never reset, so once any call matches a product
		// it stays true; the widget is updated on every call of the callback.
		IAP.restoreCompletedTransactions((iapID) =>
        {
			List<IPurchasable> purchasableItems = GlobalPurchaseManager.Instance.GetExternalStorePurchasables();
			foreach(IPurchasable item in purchasableItems)
			{
				if (iapID.Equals(GlobalPurchaseManager.Instance.GetIDExternalStore(item)))
				{
					IData dataLocal = GlobalItemManager.Instance.GetSavedOrDefaultData(item.GetFK ());
					GlobalPurchaseManager.Instance.Paid(dataLocal, item, false);
					restored = true;
				}
			}
			
			initWidgetWrapperOnPurchase.InitWidget(widget, restored);
			
        });
	}
}
