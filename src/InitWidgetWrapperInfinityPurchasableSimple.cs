/*
 * Fills a shop widget for a purchasable item from its saved data: icon, price, name, description
 * and owned amount, then pulses the amount label. A click delegate on the price button starts the
 * purchase. On success the nested listener calls InitWidget again and refreshes the top bar money,
 * so the widget shows the new amount and replays the pulse.
 */
using System;
using UnityEngine;

public class InitWidgetWrapperInfinityPurchasableSimple : InitWidgetWrapperIPurchasable
{
	override public void InitWidget(GameObject widget, IPurchasable data)
	{
		if (data != null)
		{
			IData dataLocal = GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK());
			
			IDataSimple dataLocalSimple = (IDataSimple)dataLocal;
			
			IPurchasableSimple itemDataLocal = (IPurchasableSimple)data;
			String path =  itemDataLocal.GetIcon();
			
			// For the item whose FK is 83, the icon comes from the purchasable of the current
			// helmet instead of the item's own icon.
			if (data.GetFK() == 83)
			{
				IDataSimple helmetData = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(SceneAssembler.GetInstance().GetActualHelmet());
				
				IPurchasable purchasableHelmet = GlobalPurchaseManager.Instance.LoadDefaultData(helmetData)[0];
				path = purchasableHelmet.GetIcon();
				UIButton iconButton = ObjectFinder.Find<UIButton>(gameObject, "SpriteIcon");
				if(iconButton != null) {
					iconButton.normalSprite = path;
				}
			}
			
			FillUI.UpdateInterface (widget, itemDataLocal.GetPrice (), itemDataLocal.GetName (), itemDataLocal.GetDescription(), path);
			// The amount and the label lookup use this component's gameObject, while the other
			// updates use widget.
			FillUI.UpdateAmount(gameObject, dataLocalSimple.GetAmount(), true);
			
			amountLabel = ObjectFinder.Find<UILabel>(gameObject, "LabelAmount").gameObject;
			
			AnimateAmount();
			
			FillUI.UpdatePrice(((IPurchasableSimple)data).GetPrice(), widget);
			
			ZalsaVelUIButton priceButton = ObjectFinder.Find<ZalsaVelUIButton>(widget, "SpritePriceButton");
			// InitWidget runs again after each successful purchase, so this check keeps a single
			// purchase delegate on the button.
			if (priceButton.onClick.Count == 0)
			{
				priceButton.onClick.Add(new EventDelegatePurchasableOnClick(data, new OnPurchaseInfinityPurchasableSimple(this,widget,data)));
			}
		}
	}
	
	GameObject amountLabel;
	
	public class OnPurchaseInfinityPurchasableSimple : OnPurchasedListener
	{	
		private InitWidgetWrapperInfinityPurchasableSimple initWidgetWrapper;
		private GameObject widget;
		private IPurchasable data;
		
		public OnPurchaseInfinityPurchasableSimple(InitWidgetWrapperInfinityPurchasableSimple initWidgetWrapperDismissDoubleCoin, GameObject widget, IPurchasable data)
		{
			this.initWidgetWrapper = initWidgetWrapperDismissDoubleCoin;
			this.widget	= widget;
			this.data = data;
		}
		
		
		public override void OnPurchased(bool canBuy) 
		{
			base.OnPurchased(canBuy);
			if (canBuy) {
				initWidgetWrapper.InitWidget(widget, data);
				GUIManager.GetInstance().UpdateTopBarMoney(widget);
			}
		}
	}
	
	public void AnimateAmount() {
		if (amountLabel != null) {
			
			float scale = 1.4f;
			float delay = 0.2f;
			
			TweenScale.Begin(amountLabel, delay, new Vector3(scale, scale, scale));
			
			// Invoke calls the revert by name, so this string must match that method's name; the
			// label scales to 1.4 over 0.2 seconds, then back to 1.
			Invoke("AnimateAmoutRevert", delay);
		}
	}
	
	public void AnimateAmoutRevert() {
		
		float scale = 1f;
		float delay = 0.2f;
		
		TweenScale.Begin(amountLabel, delay, new Vector3(scale, scale, scale));
	}
}
