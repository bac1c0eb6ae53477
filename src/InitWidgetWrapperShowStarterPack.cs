/*
 * Shows the starter pack offer or dismisses it, on the same rules as the double-coin widget: a
 * saved amount at its maximum or a null item dismisses it, otherwise the price is filled and a
 * purchase delegate is attached. A successful purchase dismisses the offer with the bought item,
 * then calls GlobalPurchaseManager.StarterPack and refreshes the current GUI.
 */
using UnityEngine;


public class InitWidgetWrapperShowStarterPack : InitWidgetWrapperIPurchasable 
{
	public InitWidgetWrapperDismiss initWidgetWrapperDismissStarterPack;
	
	override public void InitWidget(GameObject widget, IPurchasable data) 
	{
		if (data != null)
		{
			IData dataLocal = GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK ());
			IDataSimple savedItemData = (IDataSimple)dataLocal;
			
			if (savedItemData.GetAmount() >= savedItemData.GetMaxAmount())
			{
				if (initWidgetWrapperDismissStarterPack != null)
				{
					initWidgetWrapperDismissStarterPack.InitWidget(gameObject, null);
				}
			}
			else
			{
				FillUI.UpdatePrice (((IPurchasableSimple)data).GetPrice(), widget);
				ZalsaVelUIButton priceButton = widget.GetComponentInChildren<ZalsaVelUIButton>();
				priceButton.onClick.Add(new EventDelegatePurchasableOnClick(data, new OnPurchaseDoubleCoin(
					initWidgetWrapperDismissStarterPack, widget, data)));
			}
		}
		else
		{
			if (initWidgetWrapperDismissStarterPack != null)
			{
				initWidgetWrapperDismissStarterPack.InitWidget(gameObject, null);
			}
		}
	}
	
	public class OnPurchaseDoubleCoin : OnPurchasedListener 
	{	
		private InitWidgetWrapperDismiss initWidgetWrapperDismiss;
		private GameObject widget;
		private IPurchasable data;
		
		public OnPurchaseDoubleCoin(InitWidgetWrapperDismiss initWidgetWrapperDismiss, GameObject widget, IPurchasable data)
		{
			this.initWidgetWrapperDismiss	= initWidgetWrapperDismiss;
			this.widget	= widget;
			this.data = data;
		}
		
		public override void OnPurchased(bool canBuy) 
		{
			base.OnPurchased(canBuy);
			if (canBuy) {
				if (initWidgetWrapperDismiss != null)
				{
					initWidgetWrapperDismiss.InitWidget(widget, data);
				}
				
				// StarterPack runs before RefreshActualGUI so the refresh shows its changes.
				GlobalPurchaseManager.Instance.StarterPack();
				GUIManager.GetInstance().RefreshActualGUI();
			}
		}
	}
}
