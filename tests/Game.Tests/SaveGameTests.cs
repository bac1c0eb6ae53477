using UnityEngine;
using Xunit;

public class SaveGameTests : GameTest
{
	[Fact]
	public void ProgressCommittedAtQuitIsReadBackByTheNextStart()
	{
		PlayerSaveGame save = PlayerSaveGame.GetInstance();
		save.SetScore(4321);
		save.SetCoin(GlobalPurchaseManager.COIN_NORMAL, 250);
		save.SetCoin(GlobalPurchaseManager.COIN_PREMIUM, 7);
		save.UsePromoCode("WELCOME");
		EngineHost.ApplicationQuit();

		Restart();
		save = PlayerSaveGame.GetInstance();

		Assert.Equal(4321, save.GetScore());
		Assert.Equal(new Vector3(250, 7, 0), save.GetCoins());
		Assert.True(save.HasUsedPromoCode("WELCOME"));
	}
}
