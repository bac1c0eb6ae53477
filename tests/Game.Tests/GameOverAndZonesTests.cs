using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Game over sequence: the screens SFGameOverCompleteInfoManager offers after giving up, by their rules and
// in order. Zones: the zone list (DataWrapperZones, InitWidgetWrapperZone) opened from the main menu.
public class GameOverAndZonesTests : GameTest
{
	// Boots to the main menu as a player past the tutorial with this multiplier and best, presses Play and dies against the edge.
	static void RunAndDie(int multiplier, int best = 0)
	{
		StartRun(saved => { saved.SetMultiplier(multiplier); saved.SetScore(best); });
		DieAgain();
	}

	static void DieAgain()
	{
		Frames(30);
		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
	}

	static GameObject Screen(GUIManager.GUIInterface menu)
	{
		return GUIManager.GetInstance().GetGenericUIRoot(menu).gameObject;
	}

	// The points of the ranking's row of the player (its best), as the screen shows them.
	static string PlayersRowPoints()
	{
		string[] lines = Program.Show().Split('\n');
		int row = Array.FindIndex(lines, l => l.EndsWith("/NameLabel: Player"));
		Assert.True(row >= 0, "no row of the player");
		return lines[row + 1].Substring(lines[row + 1].IndexOf("PointsLabel: ") + "PointsLabel: ".Length);
	}

	// After a death and Give up, the ranking screen shows the run's score, a new best as such, and the best in
	// the player's row.
	[Fact]
	public void AfterGivingUpTheRankingShowsTheRunsScoreAndTheBest()
	{
		RunAndDie(1);
		int score = SceneAssembler.GetInstance().GetScoreScript().ScoreValue;
		NoRawKeyShown();

		Click("GiveUp");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Assert.Contains("label Score Value: " + score, Program.Show());
		Assert.Contains("label NewRecordLabel: " + Localization.Get("new_record"), Program.Show());
		Assert.Equal(score.ToString(), PlayersRowPoints());
		NoRawKeyShown();
	}

	[Fact]
	public void ANewBestAtMultiplierFiveAsksForARatingOnceGivenItIsNotAskedAgain()
	{
		RunAndDie(5);

		Program.Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_RATE));
		NoRawKeyShown();
		Click("Rate");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Assert.True(PlayerSaveGame.GetInstance().HasRated());
		Program.Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Frames(60);
		DieAgain();
		Program.Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
	}

	[Fact]
	public void ARunShortOfTheBestAsksForNoRating()
	{
		RunAndDie(5, 1000000);

		NoRawKeyShown();
		Program.Click("GiveUp");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Assert.False(PlayerSaveGame.GetInstance().HasRated());
		Assert.Contains("label Score Value: " + SceneAssembler.GetInstance().GetScoreScript().ScoreValue, Program.Show());
		Assert.DoesNotContain("NewRecordLabel", Program.Show());
		Assert.Equal("1000000", PlayersRowPoints());
		// A best equal to the top rival's ranks first, as a tie with any other rival ranks above it.
		Assert.True(Program.Show().IndexOf("NameLabel: Player") < Program.Show().IndexOf("NameLabel: " + Constants.FAKE_PLAYERS[0]));
	}

	[Fact]
	public void TheRatingComesFirstThenAnOwnedMysteryBoxThenTheGameOverScreen()
	{
		RunAndDie(5);
		GlobalPurchaseManager.Instance.IncrementAmount(126, 1);

		Program.Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_RATE));
		Click("Later");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_MYSTERY_BOX));
		Assert.False(PlayerSaveGame.GetInstance().HasRated());
		Assert.Equal(0, Shop.Amount(126));
		Click("Box");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_MYSTERY_BOX));
		Frames(5 * 30 + 5);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
	}

	// The super box, shown by the sequence like the other box, goes on to the ranking screen once opened.
	[Fact]
	public void AnOwnedSuperMysteryBoxIsOpenedThenTheGameOverScreenComes()
	{
		RunAndDie(1);
		GlobalPurchaseManager.Instance.IncrementAmount(5, 1);

		Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX));
		Click("Box");
		Frames(30);
		NoRawKeyShown();
		Frames(4 * 30 + 5);

		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Assert.Equal(0, Shop.Amount(5));
	}

	// The zone's row of the list the main menu's Zones button opens, as a click's path (its grid, then its own name: the list
	// names Route66's row "2" and Alabama's "1", the order the screen shows them in).
	static string ZonePath(int subtype)
	{
		return "Grid/" + (subtype == 1 ? "2" : subtype == 2 ? "1" : subtype.ToString());
	}

	static GameObject Zone(int subtype)
	{
		string name = ZonePath(subtype).Substring(5);
		return Screen(GUIManager.GUIInterface.GUI_ZONES_NEW).GetComponentsInChildren<WidgetWrapperPurchasable>(true).Single(r => r.name == name).gameObject;
	}

	static bool Active(GameObject row, string part)
	{
		return Shop.Find(row, part).activeSelf;
	}

	[Fact]
	public void TheMultiplierUnlocksAZoneAndTheOthersShowWhatTheyNeed()
	{
		StartPastTheTutorial();
		PlayerSaveGame.GetInstance().SetMultiplier(5);

		Click("Zones");

		GameObject football = Zone(ForrestSceneryManager.SCENERY_FOOTBALL);
		Assert.False(Active(football, "LockedMode"));
		Assert.False(Active(football, "PlayForMode"));
		Assert.Equal(Color.white, Shop.Find(football, "background").GetComponent<UISprite>().color);
		Assert.Equal(1, Shop.Amount(133));
		GameObject vietnam = Zone(ForrestSceneryManager.SCENERY_VIETNAM);
		Assert.True(Active(vietnam, "LockedMode"));
		Assert.Equal("X10", Shop.Label(vietnam, "LabelMultiplier"));
		Assert.EndsWith(" [FFE700]20000[-]", Shop.Find(vietnam, "LockedMode").GetComponentsInChildren<UILabel>(true).Single(l => l.name == "LabelPrice").text);
		Assert.Equal(Color.grey, Shop.Find(vietnam, "background").GetComponent<UISprite>().color);
		GameObject alabama = Zone(ForrestSceneryManager.SCENERY_ALABAMA);
		Assert.True(Active(alabama, "SelectedMode"));
		Assert.False(Active(alabama, "PlayForMode"));
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(1, Shop.Amount(133));
		Assert.Equal(0, Shop.Amount(134));
	}

	[Fact]
	public void ALockedZoneBoughtWithCoinsIsOwnedSavedAsTheSceneryAndStartsARunInIt()
	{
		StartPastTheTutorial();
		Shop.SetCoins(25000);
		Click("Zones");

		Click(ZonePath(ForrestSceneryManager.SCENERY_VIETNAM));

		Assert.Equal(5000, Shop.Coins);
		Assert.Equal(1, Shop.Amount(134));
		Assert.Equal(ForrestSceneryManager.SCENERY_VIETNAM, PlayerSaveGame.GetInstance().GetActualScenery());
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Assert.Equal(new Color(0.50980f, 0.627451f, 0.69019f, 1f), RenderSettings.fogColor);
	}

	[Fact]
	public void AnOwnedZoneTappedIsSavedAsTheScenery()
	{
		StartPastTheTutorial();
		Click("Zones");

		Click(ZonePath(ForrestSceneryManager.SCENERY_TEXAS));

		Assert.Equal(ForrestSceneryManager.SCENERY_TEXAS, PlayerSaveGame.GetInstance().GetActualScenery());
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Assert.Equal(new Color(0.74118f, 0.50196f, 0.50196f, 1f), RenderSettings.fogColor);
	}
}
