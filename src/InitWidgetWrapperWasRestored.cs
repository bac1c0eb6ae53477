/*
 * Sets the widget title to one of two keys, depending on whether a restore matched any product.
 * The nested listener, on success, calls the double-coin dismiss wrapper and sets amountDoubleCoin
 * to 1.
 */
using UnityEngine;

public class InitWidgetWrapperWasRestored : InitWidgetWrapper<bool> 
{
	override public void InitWidget (GameObject widget, bool data)
	{
		// ExternalStore.RestorePurchases passes true only when a restored id matched a store item.
		if (!data)
		{
			FillUI.UpdateTitle("restore_fail_title", widget, true);
		}
		else
		{
			FillUI.UpdateTitle("restore_ok_title", widget, true);
		}
	}
	
	public class OnPurchaseDoubleCoin : OnPurchasedListener 
	{
		private InitWidgetWrapperDismissDoubleCoin initWidgetWrapperDismissDoubleCoin;
		private GameObject widget;
		private IPurchasable data;
		
		public OnPurchaseDoubleCoin(InitWidgetWrapperDismissDoubleCoin initWidgetWrapperDismissDoubleCoin, GameObject widget, IPurchasable data)
		{
			this.initWidgetWrapperDismissDoubleCoin	= initWidgetWrapperDismissDoubleCoin;
			this.widget	= widget;
			this.data = data;
		}
		
		public override void OnPurchased(bool canBuy) 
		{
			base.OnPurchased(canBuy);
			if (canBuy) {
				if (initWidgetWrapperDismissDoubleCoin != null)
				{
					initWidgetWrapperDismissDoubleCoin.InitWidget(widget, data);
				}
				
				SceneAssembler.GetInstance().GetSetGeneratorManager().amountDoubleCoin = 1;
			}
		}
	}
}
