/*
 * Purchase listener for the mystery box. On a successful purchase it sets the store list's
 * refreshAmounts flag, opens the GUI_SUPER_MISTERY_BOX menu and records the coins spent with the
 * box's name and price. A failed purchase changes nothing.
 */
using UnityEngine;

public class MisteryBoxPurchaseListener : OnPurchasedListener
{
		private StoreShowPowersUps  storeList;
		IPurchasable purchasable;

		public MisteryBoxPurchaseListener (StoreShowPowersUps store,IPurchasable purchasable)
		{
				this.storeList = store;
				this.purchasable = purchasable;
		}

		public override void OnPurchased (bool canBuy)
		{
				if (canBuy) {
						storeList.refreshAmounts = true;
						GUIManager.GetInstance ().ShowMenu (GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX);
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.MysteryBox,purchasable.GetName(), GlobalPurchaseManager.Instance.GetPrice(purchasable));
				}

		}
		 
}
