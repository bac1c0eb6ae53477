/*
 * Click action that passes one purchasable to the global purchase manager. The same listener
 * serves as the money manager's callback and as the purchase listener. When the purchasable's FK
 * is 5, the click also sets two flags on the analytics event tracker.
 */
using UnityEngine;

public class EventDelegatePurchasableOnClick : EventDelegate
{
		private IPurchasable purchasable;
		private OnPurchasedListener listener;
		
		public EventDelegatePurchasableOnClick (IPurchasable _purchasable, OnPurchasedListener listener)
		{
				purchasable = _purchasable;
				this.listener = listener;
		}
		
		public override bool Execute ()
		{
				GlobalPurchaseManager.Instance.Buy (purchasable, 
				                                    new MoneyManagerGeneric (listener), false,
				                                    listener
		                                    );
				// The flags are set as soon as Buy returns, whatever the listener later receives,
				// because no result from Buy is checked here.
				if (purchasable.GetFK () == 5) {
					SFGameAnalyticsManager.Instance.ForrestEventTracker.superMisteryBox=true;
					SFGameAnalyticsManager.Instance.ForrestEventTracker.superMisteryBoxBuyed = true;
				}
				return true;
		}
}
