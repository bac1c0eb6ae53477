/*
 * Bridges Amazon in-app purchase events into the game's purchase system while the component is
 * enabled. Item data results are kept in static fields and used to overwrite the third price
 * component of each matching external-store purchasable with the store's price; purchase results
 * go to the static onPurchasedListener and tracking, and purchase update receipts mark every
 * matching purchasable paid. Matching is always by equality between an Amazon SKU and the ID
 * GlobalPurchaseManager assigns to the purchasable.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFAmazonIAPEventListener : MonoBehaviour {

	/// <summary>
	/// Static so the last item data result stays readable through AvailableItems from anywhere,
	/// even after this component is disabled; null until the first result arrives.
	/// </summary>
	static List<AmazonItem> availableItems = null;
	static System.Collections.Generic.List<string> unavailableSkus;
	static string userId;

	public static List<AmazonItem> AvailableItems
	{
		get { return availableItems; }
	}

	public static System.Collections.Generic.List<string> UnavailableSkus
	{
		get { return unavailableSkus; }
	}
	
	public static string UserId
	{
		get { return userId; }
	}
	
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
	}


	/// <summary>
	/// Unsubscribing every handler added in OnEnable keeps the static events from calling into a
	/// disabled or destroyed component.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
	}


	void itemDataRequestFailedEvent()
	{
		AmazonIAP.Log( "itemDataRequestFailedEvent" );
		Debug.Log ("itemDataRequestFailedEvent");
	}


	// unavailableSkus: are the skus you sent down mispelled or not on the dev portal
	void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
	{
		SFAmazonIAPEventListener.availableItems = availableItems;
		SFAmazonIAPEventListener.unavailableSkus = unavailableSkus;

		AmazonIAP.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );
		Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );

		List<IPurchasable> purchasables = GlobalPurchaseManager.Instance.GetExternalStorePurchasables ();

		// The flag is raised only when at least one item came back; an empty list leaves prices
		// untouched.
		if (availableItems!=null && availableItems.Count>0) {
			ExternalStore.externalPurchasesUpdated = true;
			foreach (AmazonItem item in availableItems) {
				AmazonIAP.Log (item.ToString ());
				string skuAmazon = item.sku;
				// Every purchasable is checked against each item, so all purchasables sharing the
				// SKU get the price.
				foreach (IPurchasable purch in purchasables) {
					string idExternalAssingnedInGlobalPurchaseManager = GlobalPurchaseManager.Instance.GetIDExternalStore (purch) ;
					if (idExternalAssingnedInGlobalPurchaseManager.Equals (skuAmazon)) {
					
						// A matched purchasable has to implement IPurchasableSimple, or this cast
						// throws InvalidCastException.
						IPurchasableSimple purchSimple = (IPurchasableSimple)purch;
						Vector3 price = purchSimple.GetPrice ();
						string savedPrice = item.price;
						float cleanedPriceValue = price [2];
						if (savedPrice!=null){
							// Commas become dots before cleaning, so a store price such as "0,99"
							// reaches CleanPriceString as "0.99"; when the store gives no price,
							// the current third component is written back unchanged.
							savedPrice = savedPrice.Replace(",",".");
							cleanedPriceValue = DataUtils.CleanPriceString(savedPrice); 
						}
						price [2] = cleanedPriceValue;
						purchSimple.SetPrice (price);
					}
				}
			}
		}
	}

	/// <summary>
	/// Both purchase handlers dereference this, so it has to be assigned before a purchase result
	/// arrives.
	/// </summary>
	static public OnPurchasedListener onPurchasedListener;
	void purchaseFailedEvent( string reason )
	{
		AmazonIAP.Log( "purchaseFailedEvent: " + reason );
		Debug.Log( "purchaseFailedEvent: " + reason );

		// An already-owned item, in either spelling, is treated as a restore: the item is marked
		// paid and the GUI refreshed instead of reporting a failure to the listener. A null reason
		// takes the failure branch.
		if (reason!=null && (reason.Equals("Already Entitled") || reason.Equals("ALREADY_ENTITLED"))) {
			// recovery purchase error
			IPurchasable purchasableItem =  onPurchasedListener.GetPuschasableItem();
			Debug.Log("Already Entitled: "+purchasableItem);
			if (purchasableItem!=null){
				IData data = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasableItem.GetFK());
				GlobalPurchaseManager.Instance.Paid(data,purchasableItem,false);
				GUIManager.GetInstance().RefreshActualGUI();
			}
			
		} else {
			onPurchasedListener.OnPurchased (false);
			ExternalStore.TrackEventOnPurchasedListener(false);
		}
	}

	void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		AmazonIAP.Log( "purchaseSuccessfulEvent: " + receipt );
		Debug.Log( "purchaseSuccessfulEvent: " + receipt );

		onPurchasedListener.OnPurchased (true);

		// Update Tracking / Analytics
		ExternalStore.TrackEventOnPurchasedListener (true);
	}


	void purchaseUpdatesRequestFailedEvent()
	{
		AmazonIAP.Log( "purchaseUpdatesRequestFailedEvent" );
		Debug.Log( "purchaseUpdatesRequestFailedEvent" );
	}
	

	// revoked SKUs may exist if the user has asked for a refund
	void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		AmazonIAP.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		Debug.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		Debug.Log( "UPDATE REQUEST!!");
		// Loop over receipts and process purchases. This may happen on startup when you still have responses to purchase requests.
		
		List<IPurchasable> purchasables = GlobalPurchaseManager.Instance.GetExternalStorePurchasables ();
		
		foreach( var receipt in receipts )
		{
			string skuAmazon = receipt.sku;
			foreach (IPurchasable purch in purchasables) {
				string idExternalAssingnedInGlobalPurchaseManager = GlobalPurchaseManager.Instance.GetIDExternalStore (purch) ;
				// Each receipt marks all purchasables with its SKU paid, passing false as the same
				// third argument used in the restore path; revoked SKUs are only counted in the
				// log.
				if (skuAmazon.Equals (idExternalAssingnedInGlobalPurchaseManager)) {
					IData data = GlobalItemManager.Instance.GetSavedOrDefaultData (purch.GetFK ());
					GlobalPurchaseManager.Instance.Paid (data, purch,false);
				}
			}
		}
		
	}

	void onSdkAvailableEvent( bool isTestMode )
	{
		AmazonIAP.Log( "onSdkAvailableEvent. isTestMode: " + isTestMode );
		Debug.Log( "onSdkAvailableEvent. isTestMode: " + isTestMode );
	}


	void onGetUserIdResponseEvent( string userId )
	{
		SFAmazonIAPEventListener.userId = userId;
		AmazonIAP.Log( "onGetUserIdResponseEvent: " + userId );
		Debug.Log( "onGetUserIdResponseEvent: " + userId );
	}
}
