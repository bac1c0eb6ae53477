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
}
