/*
 * Base purchase callback. On success, with both saved data and purchasable set, it records payment
 * through `GlobalPurchaseManager.Paid`. Subclasses extend `OnPurchased`, and the setters fill
 * fields after parameterless construction.
 */
using UnityEngine;

public abstract class OnPurchasedListener {

	protected IData itemSaved;
	
	protected IPurchasable purchasableItem;

	public OnPurchasedListener()  {}

	public OnPurchasedListener(IData itemSaved, IPurchasable purchasableItem) {

		this.itemSaved = itemSaved;

		this.purchasableItem = purchasableItem;
	}

	public virtual void OnPurchased(bool canBuy)  {

		if (canBuy && itemSaved != null && purchasableItem != null) {

			GlobalPurchaseManager.Instance.Paid(itemSaved, purchasableItem, false);

		}
	}

	public IPurchasable GetPuschasableItem() {
		return purchasableItem;
	}

	public void SetItemSaved(IData itemSaved) {
		this.itemSaved = itemSaved;
	}

	public void SetPurchasableItem(IPurchasable purchasableItem) {
		this.purchasableItem = purchasableItem;
	}

}
