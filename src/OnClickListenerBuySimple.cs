/*
 * After a purchase, rewrites the amount in the row's IconAmount label from the saved item.
 */
using UnityEngine;

public class OnClickListenerBuySimple : OnClickListenerBuy
{
    public class OnPurchasedListenerBuySimple : OnPurchasedListener
    {

        private OnClickListenerBuySimple onClickListenerBuySimple;

        public OnPurchasedListenerBuySimple(OnClickListenerBuySimple onClickListenerBuySimple)
        {
            this.onClickListenerBuySimple = onClickListenerBuySimple;
        }

        public override void OnPurchased(bool canBuy)
        {
            base.OnPurchased(canBuy);
            // itemSaved must be an IDataSimple, since UpdateInterface casts it directly.
            onClickListenerBuySimple.UpdateInterface(this.itemSaved);
        }
    }

	/// <summary>
	/// Clicks do nothing here; the row is redrawn only through the nested purchase listener.
	/// </summary>
	void OnClick()
	{
	}

	public void UpdateInterface(IData itemUpdated)
	{
        IDataSimple data = (IDataSimple)itemUpdated;
        // FindChild with a plain name searches only direct children, so IconAmount must sit right
        // under RowUI.
        Transform texto = this.RowUI.transform.FindChild("IconAmount");
		UILabel uiLabelAmount = texto.GetComponent<UILabel>();
        int amount = data.GetAmount();
        uiLabelAmount.text = amount.ToString();
	}
}
