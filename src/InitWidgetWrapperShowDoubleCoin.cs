/*
 * Shows the double-coin offer with its price and purchase button, or hands over to the dismiss
 * wrapper when the saved amount has reached its maximum or no item is given. On a successful
 * purchase the nested listener calls the dismiss wrapper and sets the generator manager's
 * amountDoubleCoin to 1. buyed does the same for each default double-coin purchasable, without
 * going through a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitWidgetWrapperShowDoubleCoin : InitWidgetWrapperIPurchasable 
{
	public InitWidgetWrapperDismissDoubleCoin initWidgetWrapperDismissDoubleCoin;
	
	override public void InitWidget(GameObject widget, IPurchasable data) 
	{
		if (data != null)
		{
			IData dataLocal = GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK ());
			IDataSimple savedItemData = (IDataSimple)dataLocal;
			
			// An owned amount at or above the maximum ends the offer, so the dismiss wrapper gets
			// this gameObject and null rather than widget and data.
			if (savedItemData.GetAmount() >= savedItemData.GetMaxAmount())
			{
				if (initWidgetWrapperDismissDoubleCoin != null)
				{
					initWidgetWrapperDismissDoubleCoin.InitWidget(gameObject, null);
				}
			}
			else
			{
				FillUI.UpdatePrice (((IPurchasableSimple)data).GetPrice(), widget);
				ZalsaVelUIButton priceButton = widget.GetComponentInChildren<ZalsaVelUIButton>();
				// A new delegate is appended each time this branch runs.
				priceButton.onClick.Add(new EventDelegatePurchasableOnClick(data, new OnPurchaseDoubleCoin(
					initWidgetWrapperDismissDoubleCoin, widget, data)));
			}
		}
		else
		{
			if (initWidgetWrapperDismissDoubleCoin != null)
			{
				initWidgetWrapperDismissDoubleCoin.InitWidget(gameObject, null);
			}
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
	
	public void buyed()
	{
		List<IPurchasable> purchasableList = GlobalPurchaseManager.Instance.LoadDefaultData(GlobalItemManager.DB_ID_DOUBLE_COINS);
		
		// The dismiss wrapper is called once for each purchasable in the default list.
		foreach(IPurchasable purchasable in purchasableList)
		{
			if (initWidgetWrapperDismissDoubleCoin != null)
			{
				initWidgetWrapperDismissDoubleCoin.InitWidget(gameObject, purchasable);
			}
			SceneAssembler.GetInstance().GetSetGeneratorManager().amountDoubleCoin = 1;
		}
	}
}
