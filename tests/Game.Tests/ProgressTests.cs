/*
 * Tests that drive the game through its menus and runs: missions skipped with bonbons, achievement
 * rewards, the daily reward, the daily challenge word taken on the track, and promo codes entered
 * in the settings or passed in a start link. Each test first prepares what the start reads, such
 * as a cached config, save values or an environment variable, then boots, clicks through the
 * screens and checks the coins, the save and the menu shown. Many then restart to check that the
 * result was saved. TakeTheWordOnTheTrack is shared by two tests and leaves the game on the main
 * menu, and Promo writes the promo config before the start reads it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions and achievements, the daily reward, the daily challenge (its letters taken on the track)
// and promo codes.
public class ProgressTests : GameTest
{
	// Skipping the three missions finishes the set: the bonbons are paid, the multiplier goes up and the next
	// set of missions is offered.
	[Fact]
	public void MissionsSkippedWithBonbonsChargeThemAndRaiseTheMultiplier()
	{
		// The config is cached before the start, so the game gets two mission sets: finishing the
		// first with three skips brings up the second, whose first mission is rolling.
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"missions\": [ " +
			"{ \"mission1\": \"Mission_JumpXTimes\", \"mission2\": \"Mission_Runner\", \"mission3\": \"Mission_GetXCoins\" }, " +
			"{ \"mission1\": \"Mission_RollXTimes\", \"mission2\": \"Mission_SlideXTimes\", \"mission3\": \"Mission_UseAHelmet\" } ], "));
		StoreTests.StartWith(0, 10);
		Program.Click("Missions");

		Program.Click("Mission1/SkipButton");
		// Each skip costs 3 bonbons: 10 becomes 7 here, and two more skips leave 1.
		Assert.Equal(7, Shop.Bonbons);
		Assert.Equal("UI_General_Tick", Shop.Find(Shop.Root("GUI_GOALS_MISSIONS"), "SpriteIcon").GetComponent<UISprite>().spriteName);
		Program.Click("Mission2/SkipButton");
		Program.Click("Mission3/SkipButton");

		Assert.Equal(1, Shop.Bonbons);
		// The finished set leaves the multiplier at 2.
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetMultiplier());
		GameObject missions = Shop.Root("GUI_GOALS_MISSIONS");
		Assert.Equal("Roll 25 times", Shop.Label(Shop.Find(missions, "Mission1"), "LabelDesc"));
		Assert.All(new[] { 1, 2, 3 }, i => Assert.True(Shop.Find(Shop.Find(missions, "Mission" + i), "SkipButton").activeSelf));
		// After a restart the multiplier and the bonbons must still match, which shows they were
		// saved.
		StartAgain();
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetMultiplier());
		Assert.Equal(1, Shop.Bonbons);
	}

	[Fact]
	public void SkipWithTooFewBonbonsOffersBonbonsAndLeavesTheMissionOpen()
	{
		// One bonbon is fewer than a skip costs, so the click opens the bonbon sale and spends
		// nothing.
		StoreTests.StartWith(0, 1);
		Program.Click("Missions");

		Program.Click("Mission2/SkipButton");

		Assert.True(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(Localization.Get("coins_title_handful_of_chocolates"), Shop.Label(Shop.Root("GUI_SALE"), "LabelTitle"));
		Assert.Equal(1, Shop.Bonbons);
		// Index 1 is the second mission, the one whose skip was clicked.
		Assert.False(BravoMissionManager.Instance.GetSelectedMissions()[1].IsCompleted());
	}

	// A death in the first 50 m completes an achievement, whose reward waits on the achievements list.
	[Fact]
	public void AchievementRewardIsCollectedOnceFromTheGoals()
	{
		StoreTests.StartWith(0);
		Program.Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		// Three left swipes, 15 frames apart, take the runner off the track early, and that death
		// completes the achievement.
		for (int i = 0; i < 3; i++) { Program.Swipe("left"); Frames(15); }
		Assert.Single(PlayerSaveGame.GetInstance().GetRewardsToCollect());
		StartAgain();
		int coins = Shop.Coins;
		Program.Click("Missions");
		Program.Click("Achievements");

		Program.Click("Goal(Clone)/CollectRewardButton");

		Assert.Equal(coins + 250, Shop.Coins);
		// Once collected, the goal's button is gone from the achievements list, and the saved
		// reward list is empty.
		Assert.DoesNotContain(Shop.Root("GUI_GOALS_ACHIEVEMENTS").GetComponentsInChildren<Transform>(), t => t.name == "CollectRewardButton");
		Assert.Empty(PlayerSaveGame.GetInstance().GetRewardsToCollect());
		StartAgain();
		Assert.Equal(coins + 250, Shop.Coins);
		Assert.Empty(PlayerSaveGame.GetInstance().GetRewardsToCollect());
	}

	[Fact]
	public void DailyRewardFromTheSixthEntryIsGivenOncePerDay()
	{
		// Five earlier entries make this boot the sixth, the first one that offers the daily
		// reward.
		PlayerSaveGame.GetInstance().SetTimesEntered(5);
		Boot();
		Assert.Equal(GUIManager.GUIInterface.GUI_DAILY_REWARDS, GUIManager.GetInstance().ActualMenu);
		GameObject daily = Shop.Root("GUI_DAILY_REWARD");
		int[] before = Shop.Prizes();

		Program.Click("Box0");
		// A second click on the box must give nothing: the differences of the prize counts below
		// must hold exactly one nonzero entry.
		Program.Click("Box0");

		int[] after = Shop.Prizes();
		Assert.Single(after.Zip(before, (a, b) => a - b), d => d != 0);
		// The first prize count either went up by 50 or did not change, so the box gave 50 of it
		// or something else.
		Assert.True(after[0] - before[0] == 50 || after[0] == before[0]);
		Assert.True(Shop.Find(daily, "Message").activeSelf);
		Program.Click("GetIt");
		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, GUIManager.GetInstance().ActualMenu);
		// A restart on the same day goes straight to the main menu.
		StartAgain();
		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, GUIManager.GetInstance().ActualMenu);
		Assert.False(DailyRewardManager.GetInstance().CanBeRewardedToday());
	}

	// The day's word, its letters taken one by one on the track, the runner keeping to the middle lane (no power-ups there,
	// so no glider carries him over a letter) until the next letter is near; the run then ends, back to the main menu.
	static NewDailyChallengeManager TakeTheWordOnTheTrack()
	{
		ForrestControl runner = StartRun();
		NewDailyChallengeManager challenge = NewDailyChallengeManager.Instance;
		for (int i = 0; i < 5; i++)
		{
			// The loop keeps trying while the index still points at letter i, with five tries at
			// most before the test fails.
			for (int tries = 0; challenge.GetActualLetterIndex() == i; tries++)
			{
				Assert.True(tries < 5, "letter " + (i + 1) + " missed five times");
				RunToLane(4.5f);
				Transform letter = RunToNext<DailyChallengeLetter3D>().transform;
				// A try ends when the letter is taken, when the letter object is destroyed
				// (Unity's null check), or when the runner is more than 1 unit past it.
				RunUntil(() => challenge.GetActualLetterIndex() > i || !letter || letter.position.z < runner.transform.position.z - 1f, Seconds(3f));
			}
			// The reward only becomes available with the fifth letter.
			Assert.Equal(i == 4, PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());
		}
		// The run ends with a crash and a give-up, then leaves the game-over screen for the menu.
		CrashIntoTheEdge();
		Click("GiveUp");
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 300);
		Click("Menu");
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 100);
		return challenge;
	}

	// The word taken on the track is lit on the daily challenge screen, whose Collect pays its prize once.
	[Fact]
	public void WordTakenOnTheTrackPaysItsPrizeOnce()
	{
		NewDailyChallengeManager challenge = TakeTheWordOnTheTrack();
		int coins = Shop.Coins;

		Click("DailyChallenge");
		string screen = Program.Show();
		for (int i = 0; i < 5; i++)
			Assert.Contains("sprite Letter" + (i + 1) + ": UI_DailyChallenge_Letters_ON\n  label Letter" + (i + 1) + "/Label: " + challenge.GetActualWord().ToUpper()[i], screen);
		GameObject screenRoot = Shop.Root("GUI_DAILY_CHALLENGE");
		Assert.Equal("500", Shop.Label(screenRoot, "PriceLabel"));
		Click("Collect");

		Assert.Equal(coins + 500, Shop.Coins);
		Assert.False(Shop.Find(screenRoot, "Collect").activeSelf);
		// Once the whole word is taken, there is no next letter and a space is returned.
		Assert.Equal(' ', challenge.GetNextLetter());
		// After a quit and a restart the index stays at 5 and the prize cannot be collected again.
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(5, NewDailyChallengeManager.Instance.GetActualLetterIndex());
		Assert.False(PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());
	}

	// The screen's countdown to the end of the day goes down a second at a time.
	[Fact]
	public void TheDailyChallengeCountdownGoesDownBySeconds()
	{
		StartPastTheTutorial();
		Click("DailyChallenge");
		GameObject screenRoot = Shop.Root("GUI_DAILY_CHALLENGE");
		TimeSpan before = TimeSpan.Parse(Shop.Label(screenRoot, "TimerLabel"));

		// A real 1.5 s sleep is used because the countdown follows the clock, so the label drops
		// by 1 or 2 seconds depending on rounding.
		System.Threading.Thread.Sleep(1500);
		Frames(1);

		Assert.InRange((before - TimeSpan.Parse(Shop.Label(screenRoot, "TimerLabel"))).TotalSeconds, 1, 2);
	}

	[Fact]
	public void UncollectedWordPrizeIsLostAtTheEndOfTheDayAndTheNextWordFollows()
	{
		NewDailyChallengeManager challenge = TakeTheWordOnTheTrack();
		string phrase = challenge.GetActualPhrase();

		// Taking a day's 86400 seconds off the time ends the day, so the word without its
		// collected prize is dropped.
		challenge.TestReduceTime(24 * 60 * 60);
		Click("DailyChallenge");

		// The next word is the second word of the phrase, and its prize (750 in x) is not yet
		// earned.
		Assert.Equal(phrase.Split(' ')[1], challenge.GetActualWord());
		Assert.False(PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());
		Assert.Equal(new Vector3(750, 0, 0), challenge.GetActualWordPrice());
		Assert.False(Shop.Find(Shop.Root("GUI_DAILY_CHALLENGE"), "Collect").activeSelf);
		Assert.Contains("sprite Letter1: UI_DailyChallenge_Letters_OFF", Program.Show());
	}

	[Fact]
	public void RewardVideoOfTheDailyRewardPaysItsCoinsAndGoesBack()
	{
		// Sponsor pay is switched on in the cached config, so a reward video is offered.
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		PlayerSaveGame.GetInstance().SetTimesEntered(5);
		// Commit writes the save and Restart reloads it, so this boot counts as the sixth entry.
		PlayerSaveGame.GetInstance().Commit();
		Restart();
		Boot();
		int coins = Shop.Coins;

		Click("Video");

		Until(() => Shown(GUIManager.GUIInterface.GUI_DAILY_REWARDS), 10);
		// Watching the video pays 150 coins and returns to the daily reward screen.
		Assert.Equal(coins + 150, Shop.Coins);
	}

	// The code typed into the settings' promo-code field and sent.
	static void SendPromoCode(string code)
	{
		Click("Settings");
		Program.Type("PromoCodeInput", code);
		Click("PromoCodeSend");
	}

	[Fact]
	public void PromoCodeTypedInTheSettingsGivesItsItemsOnlyOnce()
	{
		Promo.CacheConfig(dataPath);
		StartPastTheTutorial();
		int coins = Shop.Coins;

		// WELCOME is the code in Promo's config and adds 1000 coins.
		SendPromoCode("WELCOME");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_PROMOTION));
		Assert.Equal(coins + 1000, Shop.Coins);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 150);

		// A second WELCOME, which is already used, and NOPE, which is unknown, are refused the
		// same way: the settings stay shown, the field gets no green and moves left, and the coins
		// do not change.
		foreach (string refused in new[] { "WELCOME", "NOPE" })
		{
			SendPromoCode(refused);
			UILabel field = GameObject.Find("PromoCodeInput").GetComponent<UILabel>();
			Assert.True(Shown(GUIManager.GUIInterface.GUI_SETTINGS));
			Assert.Equal(0f, field.color.g);
			Assert.True(field.transform.parent.localPosition.x < 0f);
			Assert.Equal(coins + 1000, Shop.Coins);
			Click("Back");
		}
	}

	[Fact]
	public void StartOpenedWithAPromoLinkGivesItsItemsOnceThenShowsTheErrorUntilClosed()
	{
		Promo.CacheConfig(dataPath);
		// The start reads this variable as the link it was opened with.
		Environment.SetEnvironmentVariable("GAME_DEEP_LINK", "https://game.example/open?promocode=WELCOME");
		try
		{
			Boot();
			Assert.Equal(1000, Shop.Coins);
			EngineHost.ApplicationQuit();
			// The same link at the next start finds the code already used.
			Restart();
			Boot();

			Assert.True(Shown(GUIManager.GUIInterface.GUI_PROMOCODE_ERROR));
			Assert.Equal(SFPromoCodesManager.ErrorType.IsUsed, SFPromoCodesManager.Instance.Data.Error);
			Click("Close");
			Assert.True(Shown(GUIManager.GUIInterface.GUI_MAIN_MENU));
			Assert.Equal(1000, Shop.Coins);
		}
		finally
		{
			// The variable is cleared even if the test fails, so later starts in the same process
			// do not see the link.
			Environment.SetEnvironmentVariable("GAME_DEEP_LINK", null);
		}
	}
}

static class Promo
{
	// The remote config the game cached on disk at an earlier start; with no config server it is what the game reads.
	public static void CacheConfig(string dataPath)
	{
		// The file is written at the cache path under dataPath: code WELCOME adds 1000 of item 10
		// while its dates are in range.
		File.WriteAllText(Path.Combine(dataPath, ConfigTests.CacheName),
			"{ \"json_version\": \"1\", \"android\": { \"promotional_codes\": [ { \"code\": \"WELCOME\", \"items\": [ " +
			"{ \"item_id\": \"10\", \"purchasable_id\": \"0\", \"amount_to_add\": \"1000\", \"start_date\": \"2020-01-01\", \"end_date\": \"2099-12-31\" } ] } ] } }");
	}
}
