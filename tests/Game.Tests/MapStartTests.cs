using System;
using System.IO;
using UnityEngine;
using Xunit;

// Map mode from the start: a cached config turns map mode on, the game-play scene opens on the map
// main menu, whose pedestals open their level's panel; the level's run shows its goal progress on the HUD and
// its end turns the run into feathers saved and shown with the level; a failed level is played again or skipped.
public class MapStartTests : GameTest
{
	public MapStartTests()
	{
		File.WriteAllText(Path.Combine(dataPath, ConfigTests.CacheName),
			"{ \"json_version\": \"1\", \"android\": { \"app_config\": { \"mode_map_activated\": true, " +
			"\"forrest_initial_speed\": \"16\", \"forrest_max_speed\": \"25\", \"max_acceleration_distance\": \"150\", \"rate_dialog_min_level\": \"10\" } } }");
	}

	// Frames until done, closing Jenny's hints as the player does (a hint in a run stops time until Next).
	static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 1500 && !done(); i++)
		{
			if (Program.Show().Contains("button NextButton")) Click("NextButton");
			else Frames(1);
		}
		Assert.True(done());
	}

	static bool Shown(string view)
	{
		return Program.Show().StartsWith(view + "(Clone)", StringComparison.Ordinal) || Program.Show().Contains("\n" + view + "(Clone)");
	}

	// The start, up to the map (its first level starts by itself a few seconds later).
	static void StartOnTheMap()
	{
		EngineHost.LoadScene(Scenes.Splash);
		FramesUntil(() => Shown("GUI_MAP_MAIN_MENU"));
	}

	// A level tapped on the map and its run started from the level's panel.
	static void RunLevel(int level)
	{
		Click("Peana00" + level);
		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));
		Assert.Contains("label Title: " + Localization.Get("level") + " " + level, Program.Show());
		NoRawKeyShown();
		Click("Run");
		FramesUntil(() => Shown("GUI_MAP_HUD"));
	}

	// Level 1 (a 120 m distance level, goals 50/100/200 m) run to its end.
	static void PlayFirstLevel()
	{
		RunLevel(1);
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));
	}

	// Level 1 lost before its first goal: a crash, then Give up.
	static void FailFirstLevel()
	{
		RunLevel(1);
		CrashIntoTheEdge();
		Click("GiveUp");
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));
		Assert.Contains("label TitleLabel: " + Localization.Get("you_failed"), Program.Show());
		NoRawKeyShown();
	}

	static int Coins()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL);
	}

	// Back on the map, the second level's pedestal opens its panel.
	static void SecondLevelOpensFromTheMap()
	{
		Click("BackToMap");
		FramesUntil(() => Shown("GUI_MAP_MAIN_MENU"));
		Click("Peana002");
		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));
		Assert.Contains("label Title: " + Localization.Get("level") + " 2", Program.Show());
	}

	[Fact]
	public void TappedLevelShowsItsGoalProgressOnTheHudAndItsFeathersAreSavedAndShown()
	{
		StartOnTheMap();
		Assert.False(Shown("GUI_MAIN_MENU"));

		RunLevel(1);
		Assert.Contains("sprite Shrimp1: EstrellaNegra", Program.Show());
		FramesUntil(() => Program.Show().Contains("sprite Shrimp1: EstrellaDorada"));
		Assert.True(MapLevelManager.Instance.targetCounter >= 50);
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));

		Assert.Equal(2, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		FramesUntil(() => Program.Show().Contains("sprite ShrimpIcon2: EstrellaDorada"));
		Assert.Contains("sprite ShrimpIcon1: EstrellaDorada", Program.Show());
		Assert.Contains("sprite ShrimpIcon3: EstrellaNegra", Program.Show());
		Assert.Contains("label TitleLabel: " + Localization.Get("level_completed"), Program.Show());
		NoRawKeyShown();
	}

	// The player, not yet logged in to Facebook, logs in by the share button and the level's stars go to the feed.
	[Fact]
	public void TheLevelsResultIsSharedToTheFeed()
	{
		StartOnTheMap();
		PlayFirstLevel();

		Click("Share");

		Assert.Contains("I got 2 stars on level 1", File.ReadAllText(Path.Combine(dataPath, "facebook_service.json")));
	}

	[Fact]
	public void LockedPedestalCannotBePlayed()
	{
		StartOnTheMap();

		Program.Click("Peana002");
		Frames(15);

		Assert.True(Shown("GUI_MAP_MAIN_MENU"));
		Assert.Null(MapLevelManager.Instance.pedestal);
		Assert.False(Shown("GUI_LOADING_LEVEL"));
	}

	[Fact]
	public void AFailedLevelsRetryRunsItAgain()
	{
		StartOnTheMap();
		FailFirstLevel();

		Click("Retry");
		FramesUntil(() => Shown("GUI_MAP_HUD"));

		Assert.Equal(1, MapLevelManager.Instance.pedestal.pedestalId);
		Assert.True(SceneAssembler.GetInstance().GetForrestControlScript().isAlive);
		FramesUntil(() => MapLevelManager.Instance.targetCounter > 10);
	}

	// The back key on a failed level reloads the level back to its panel.
	[Fact]
	public void TheBackKeyOnAFailedLevelTakesItBackToItsStart()
	{
		StartOnTheMap();
		FailFirstLevel();
		FramesUntil(() => !Program.Show().Contains("GUI_JENNY"));

		Program.Key("Escape");
		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));

		Assert.Contains("label Title: " + Localization.Get("level") + " 1", Program.Show());
		Click("Run");
		FramesUntil(() => Shown("GUI_MAP_HUD"));
	}

	[Fact]
	public void AWorseRunKeepsTheBestFeathers()
	{
		StartOnTheMap();
		PlayFirstLevel();
		Click("BackToMap");
		FramesUntil(() => Shown("GUI_MAP_MAIN_MENU"));

		RunLevel(1);
		CrashIntoTheEdge();
		Click("GiveUp");
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));

		PedestalDAO saved = PlayerSaveGame.GetInstance().GetPedestal(1);
		Assert.Equal(2, saved.GetMaxFeathersCollected());
		Assert.True(saved.GetMaxQuantityCollected() > 100);
		Assert.Contains("label TitleLabel: " + Localization.Get("try_again"), Program.Show());
	}

	// The skip button's click arms the purchase listener, which NGUI runs in the same click.
	[Fact]
	public void AFailedLevelCanBeSkippedWithCoinsAndTheNextOpens()
	{
		StartOnTheMap();
		SceneAssembler.GetInstance().AddCoin(GlobalPurchaseManager.COIN_NORMAL, 1000);
		FailFirstLevel();
		int coins = Coins();

		Click("Skip");

		Assert.Equal(coins - 300, Coins());
		Assert.Equal(-1, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));
		SecondLevelOpensFromTheMap();
	}

	[Fact]
	public void AFailedLevelWithoutEnoughCoinsOffersCoinsInsteadOfSkipping()
	{
		StartOnTheMap();
		FailFirstLevel();
		int coins = Coins();

		Click("Skip");

		Assert.True(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(coins, Coins());
		Assert.Equal(0, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
	}

	// Level 2 (goals 100/200/300 m, no limit): its last goal shows the well-done screen and the level goes on.
	[Fact]
	public void TheLastGoalReachedShowsWellDoneAndTheRunGoesOn()
	{
		StartOnTheMap();
		PlayFirstLevel();
		Click("BackToMap");
		FramesUntil(() => Shown("GUI_MAP_MAIN_MENU"));
		RunLevel(2);

		FramesUntil(() => Shown("GUI_WELL_DONE"));
		Assert.Contains("label TitleLabel: " + Localization.Get("level_completed"), Program.Show());
		NoRawKeyShown();
		Click("Continue");
		Assert.True(Shown("GUI_MAP_HUD"));
		Assert.True(SceneAssembler.GetInstance().GetForrestControlScript().isAlive);
		CrashIntoTheEdge();
		Click("GiveUp");
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));

		Assert.Equal(3, PlayerSaveGame.GetInstance().GetPedestal(2).GetMaxFeathersCollected());
	}
}
