/// <summary>
/// Told when the player cannot pay for a purchasable.
/// </summary>
public interface IMoneyManager
{
	void HaveNoMoney (IPurchasable purchasableThatYouCantBuy);
}
