using System;
using System.IO;
using UnityEngine;
using Xunit;

// Map mode from the start (job 25): a cached config turns map mode on, the game-play scene opens on the map
// main menu, whose pedestals open their level's panel, and the level's feathers are saved and shown.
public class MapStartTests : GameTest
{
	public MapStartTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
		File.WriteAllText(Path.Combine(dataPath, ConfigTests.CacheName),
			"{ \"json_version\": \"1\", \"android\": { \"app_config\": { \"mode_map_activated\": true, " +
			"\"forrest_initial_speed\": \"16\", \"forrest_max_speed\": \"25\", \"max_acceleration_distance\": \"150\", \"rate_dialog_min_level\": \"10\" } } }");
	}

	static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 1500 && !done(); i++) Frames(1);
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

	// Level 1 (a 120 m distance level, goals 50/100/200 m) tapped on the map and run to its end.
	static void PlayFirstLevel()
	{
		Program.Click("Peana001");
		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));
		Assert.Contains("label Title: " + Localization.Get("level") + " 1", Program.Show());
		Program.Click("Run");
		FramesUntil(() => Shown("GUI_MAP_GAME_OVER"));
	}

	[Fact]
	public void TappedLevelIsPlayedFromTheMapAndItsFeathersAreSavedAndShown()
	{
		StartOnTheMap();
		Assert.False(Shown("GUI_MAIN_MENU"));

		PlayFirstLevel();

		Assert.Equal(2, PlayerSaveGame.GetInstance().GetPedestal(1).GetMaxFeathersCollected());
		FramesUntil(() => Program.Show().Contains("sprite ShrimpIcon2: EstrellaDorada"));
		Assert.Contains("sprite ShrimpIcon1: EstrellaDorada", Program.Show());
		Assert.Contains("sprite ShrimpIcon3: EstrellaNegra", Program.Show());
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
	public void MapComesBackAfterALevelWithTheNextLevelOpen()
	{
		StartOnTheMap();
		PlayFirstLevel();

		Program.Click("BackToMap");
		FramesUntil(() => Shown("GUI_MAP_MAIN_MENU"));
		Program.Click("Peana002");

		FramesUntil(() => Shown("GUI_MAP_PEDESTAL_SELECTED"));
		Assert.Contains("label Title: " + Localization.Get("level") + " 2", Program.Show());
	}
}
