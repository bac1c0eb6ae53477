/*
 * Equips the helmet shown in the store. It marks the item that matches the store's current
 * purchasable as equipped, clears the mark on every other item of type 8 and saves each change. It
 * then redraws the store panel and the helmet list and reports the choice to analytics. The panel
 * and list are found on first use and cached.
 */
using UnityEngine;
using System.Collections.Generic;


public class SelectHelmetButton:MonoBehaviour
{
		private StoreHelmetsUpdateGUI storeHelmets;
		private ShowListByCompositionIPurchasable showListByComposition;
		public SelectHelmetButton ()
		{
		}

		public void SelectHelmetActive ()
		{
				// Every item of this type is rewritten, so afterwards only items whose id equals
				// the selected FK carry the equipped description.
				List<IData> itemsWithState = GlobalItemManager.Instance.GetSavedOrDefaultDataByType (8);
				if (storeHelmets == null) {
						storeHelmets=NGUITools.FindInParents<StoreHelmetsUpdateGUI> (this.transform);
		 
				}
				IPurchasableSimple purchasableSegledted = storeHelmets.purchasable;
				foreach (IData data in itemsWithState) {
						if (data.GetID ().Equals (purchasableSegledted.GetFK ())) {
								((IDataDescription)data).SetDescription (Constants.STATE_EQUIPED);
								PlayerSaveGame.GetInstance ().UpdatePurchased (data, false);
						} else {
								((IDataDescription)data).SetDescription (string.Empty);
								PlayerSaveGame.GetInstance ().UpdatePurchased (data, false);
						}
				}
		 
				storeHelmets.UpdateGUI (purchasableSegledted);
				if (showListByComposition == null) {
						// Looked up under this object's parent by the name WrapContent.
						showListByComposition=ObjectFinder.Find<ShowListByCompositionIPurchasable> (gameObject.transform.parent.gameObject, "WrapContent");
		 
				}
				showListByComposition.UpdateScrollViews ();
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackHelmetSelected (purchasableSegledted.GetName ());
		}
}
