/*
 * On enable, checks whether the item fkItem has reached its maximum amount. If it has,
 * cantBuyPurchasable is filled; otherwise canBuyPurchasable is filled with the purchasable whose
 * ID matches idPurchasable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FillUIIPurchasableSimple : MonoBehaviour {

    public InitWidgetWrapperIPurchasable cantBuyPurchasable;
    public InitWidgetWrapperIPurchasable canBuyPurchasable;
    public int fkItem;
    public int idPurchasable;

    public void OnEnable()
    {
        IData data = GlobalItemManager.Instance.GetSavedOrDefaultData(fkItem);
        // The cast throws if the item's data is not an IDataSimple.
        IDataSimple itemSimple = (IDataSimple)data;
        int itemMaxAmount = itemSimple.GetMaxAmount();

        // A max of -1 never blocks buying: with max 5 and amount 5 the cant-buy widget is filled,
        // but with max -1 the buy path is taken.
        if (itemSimple.GetAmount() >= itemMaxAmount && itemMaxAmount != -1)
        {
            if (cantBuyPurchasable != null)
            {
                cantBuyPurchasable.InitWidget(this.gameObject, null);
            }
        }
        else
        {
            List<IPurchasable> list = GlobalPurchaseManager.Instance.LoadDefaultData(data);
            IPurchasable purchasableSimple = null;
            // If several entries match, the last one wins; if none match, the widget gets null.
            foreach(IPurchasable simple in list)
            {
                if(simple.GetID().Equals(idPurchasable))
                {
                    purchasableSimple = simple;
                }
            }

            if (canBuyPurchasable != null)
            {
                canBuyPurchasable.InitWidget(this.gameObject, purchasableSimple);
            }
        }
    }
}
