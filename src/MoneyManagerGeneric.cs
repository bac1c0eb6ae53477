using UnityEngine;

/// <summary>
/// Money manager generic.
/// </summary>
public class MoneyManagerGeneric : IMoneyManager
{
	/// <summary>
	/// The on purchasable listener.
	/// </summary>
	OnPurchasedListener onPurchasableListener;

	/// <summary>
	/// Initializes a new instance of the <see cref="MoneyManagerGeneric"/> class.
	/// </summary>
	/// <param name="onPurchasableListener">On purchasable listener.</param>
	public MoneyManagerGeneric(OnPurchasedListener onPurchasableListener)
	{
		// Kept so the sale screen shown on no money can report the purchase outcome to the same
		// listener.
		this.onPurchasableListener = onPurchasableListener;
	}

	/// <summary>
	/// Haves the no money.
	/// </summary>
	/// <param name="purchasableThatYouCantBuy">Purchasable that you cant buy.</param>
	public void HaveNoMoney(IPurchasable purchasableThatYouCantBuy)
	{
		Debug.Log("***MoneyManagerGeneric HaveNoMoney*** ");
		// The item the player could not afford is passed on so the sale screen can offer it
		// together with the original listener.
		GUIManager.GetInstance().ShowSaleGui(purchasableThatYouCantBuy, this.onPurchasableListener);
	}
}
