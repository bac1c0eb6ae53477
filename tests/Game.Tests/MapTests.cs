using System;
using UnityEngine;
using Xunit;

// Map mode (job 25): a map level (a Pedestal, as the map's objects hold it) is played in the game-play
// scene, and its game-over screen turns the run's counter into feathers saved with the level.
public class MapTests : GameTest
{
	public MapTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
	}

	// A distance level with its goals for one, two and three feathers.
	static Pedestal MapLevel(int id, float levelDistance = -1)
	{
		var go = new GameObject("Peana" + id.ToString("000"));
		go.SetActive(false);
		Pedestal level = go.AddComponent<Pedestal>();
		level.pedestalId = id;
		level.levelType = Pedestal.LevelType.DISTANCE;
		level.goal = new Vector3(50, 100, 200);
		level.levelDistance = levelDistance;
		level.skipPrice = new Vector3(300, 0, 0);
		level.modulesPaths = new[] { "GameResources/Map/Modules/M_Road" };
		go.SetActive(true);
		return level;
	}

	// Tapped on the map, with the run starting straight away (as the map's first level does).
	static void Play(Pedestal level)
	{
		GUIManager.GetInstance().MapTouchEnabled = true;
		PlayerSaveGame.GetInstance().SetStartPlay(true);
		level.Pushed();
		FramesUntil(() => MapLevelManager.Instance.targetCounter > 0);
	}

	static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 1500 && !done(); i++) Frames(1);
		Assert.True(done());
	}

	static void FramesUntil(GUIManager.GUIInterface menu)
	{
		FramesUntil(() => GUIManager.GetInstance().ActualMenu == menu);
	}

	// The runner crosses the level's finish line.
	static void FinishLine()
	{
		MapLevelManager.Instance.FinishLevel();
		FramesUntil(GUIManager.GUIInterface.GUI_MAP_GAME_OVER);
	}

	static int Coins()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL);
	}

	[Fact]
	public void LevelPlayedToItsDistanceLimitSavesItsFeathersAndOpensTheNext()
	{
		Boot();
		Pedestal next = MapLevel(2);
		Assert.Equal(PedestalDAO.PedestalState.LOCKED, next.state);

		Play(MapLevel(1, 120));
		FramesUntil(GUIManager.GUIInterface.GUI_MAP_GAME_OVER);
		EngineHost.ApplicationQuit();
		Restart();

		Assert.Equal(2, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		Assert.Equal(PedestalDAO.PedestalState.UNLOCKED, MapLevel(2).state);
	}

	[Fact]
	public void WorseRunKeepsTheBestFeathers()
	{
		Boot();
		Pedestal level = MapLevel(1);
		PedestalBridge best = new PedestalBridge(level);
		best.SetMaxFeathersCollected(3);
		best.SetMaxQuantityCollected(250);
		PlayerSaveGame.GetInstance().AddPedestal(best);

		Play(level);
		FinishLine();

		PedestalDAO saved = PlayerSaveGame.GetInstance().GetPedestal(1);
		Assert.Equal(3, saved.GetMaxFeathersCollected());
		Assert.Equal(250f, saved.GetMaxQuantityCollected());
	}

	// The skip button's click arms the purchase listener, which NGUI runs in the same click.
	[Fact]
	public void FailedLevelCanBeSkippedWithCoinsAndTheNextOpens()
	{
		Boot();
		SceneAssembler.GetInstance().AddCoin(GlobalPurchaseManager.COIN_NORMAL, 1000);
		Play(MapLevel(1));
		FinishLine();
		int coins = Coins();

		Program.Click("Skip");

		Assert.Equal(coins - 300, Coins());
		Assert.Equal(-1, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		Assert.Equal(PedestalDAO.PedestalState.UNLOCKED, MapLevel(2).state);
	}

	[Fact]
	public void FailedLevelWithoutEnoughCoinsOffersCoinsInsteadOfSkipping()
	{
		Boot();
		Play(MapLevel(1));
		FinishLine();
		int coins = Coins();

		Program.Click("Skip");

		Assert.True(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(coins, Coins());
		Assert.Equal(0, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		Assert.Equal(PedestalDAO.PedestalState.LOCKED, MapLevel(2).state);
	}
}
