/*
 * Hides the dismiss targets, destroys the sale dialog, then records the item as a real-money
 * purchase not made, at zero USD.
 */
using UnityEngine;

public class CloseSaleDialog : DismissOnClick {
	public IPurchasable purchasable;
	
	public override void OnClick() {
		base.OnClick();
		GUIManager.GetInstance().DestroySaleDialog();
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackRealMoneyPurchases(purchasable.GetName(), false, "USD", 0);
	}
}
