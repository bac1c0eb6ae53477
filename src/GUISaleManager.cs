/*
 * Drives the sale dialog's buy and close controls. The close control receives the offered
 * purchasable. The buy button's handlers are replaced by one purchase delegate whose listener
 * wraps the caller's listener, so the caller is still notified and the dialog is torn down
 * afterwards. Only timed disable/enable delegates survive the reset, so repeated setup does not
 * stack purchase handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISaleManager : GUIGeneric {


	public GUISaleManager(string rootPath) {
		this.rootPath = rootPath;
	}
	
	public void InitBuyButtonListener(GameObject widget, IPurchasable purchasableCoin, OnPurchasedListener perviousPurchase) {
		
		ZalsaVelUIButton buyButton = ObjectFinder.Find<ZalsaVelUIButton>(widget, "SpritePriceButton");
		CloseSaleDialog buttonClose = ObjectFinder.Find<CloseSaleDialog>(widget, "close");
		buttonClose.purchasable = purchasableCoin;
		ClearButtonEvents(buyButton);
		
		buyButton.onClick.Add(new EventDelegatePurchasableOnClick(purchasableCoin, new SaleOnPurchasedListener(this, perviousPurchase)));
		
	}
	
	/// <summary>
	/// A null button is ignored. Kept delegates retain their original order.
	/// </summary>
	private void ClearButtonEvents(ZalsaVelUIButton sfButton) {
		if (sfButton != null) {
			List<EventDelegate> clearedEvents = new List<EventDelegate>();
			foreach (EventDelegate e in sfButton.onClick) {
				if (e is DisableButtonOnClickTime.DisableAndEnableInTime) {
					clearedEvents.Add (e);
				}
			}
			sfButton.onClick.Clear();
			sfButton.onClick.AddRange(clearedEvents);
		}
	}
	
	/// <summary>
	/// Built through the parameterless base constructor, so the base record step does nothing
	/// unless the setters are called. The previous listener must be non-null, or notifying it
	/// throws.
	/// </summary>
	public class SaleOnPurchasedListener : OnPurchasedListener {
		private OnPurchasedListener perviousPurchase;
		private GUISaleManager guiSaleManager;
		
		public SaleOnPurchasedListener(GUISaleManager guiSaleManager, OnPurchasedListener perviousPurchase) {
			
			this.perviousPurchase = perviousPurchase;
			this.guiSaleManager = guiSaleManager;
		}
		/// <summary>
		/// Runs the base record step only on success, always notifies the previous listener, then
		/// removes the dialog either way, which gives the screen under it its back key again.
		/// </summary>
		public override void OnPurchased(bool canBuy) {
			if (canBuy) {
				base.OnPurchased(canBuy);
			}
			
			perviousPurchase.OnPurchased(canBuy);
			GUIManager.GetInstance().DestroySaleDialog();
		}
	}
}
