/*
 * Boots from the splash scene and checks that the gameplay scene loads, one launch is counted, and
 * a saved best score and coins reach the main menu.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void SplashLoadsTheGamePlaySceneAndCountsTheLaunch()
	{
		Boot();

		Assert.Equal(Scenes.GamePlay, Application.loadedLevel);
		Assert.Equal(1, PlayerSaveGame.GetInstance().GetTimesEntered());
	}

	[Fact]
	public void TheGamePlaySceneOpensOnTheMainMenuWithBestScoreAndCoins()
	{
		PlayerSaveGame save = PlayerSaveGame.GetInstance();
		save.SetTimesEntered(2);
		save.SetScore(1234);
		save.SetCoin(GlobalPurchaseManager.COIN_NORMAL, 75);
		save.Commit();
		// Restart resets the game's static state, so the boot reads only what Commit stored.
		Restart();

		Boot();

		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, GUIManager.GetInstance().ActualMenu);
		Assert.Equal("1234", Label("ScoreCounter"));
		Assert.Equal("75", Label("CoinCounter"));
	}

	static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}
}
