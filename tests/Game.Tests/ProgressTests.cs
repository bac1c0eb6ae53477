using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 22-24 and 26: missions and achievements, the daily reward, the daily challenge and promo codes.
public class ProgressTests : GameTest
{
	[Fact]
	public void MissionCompletedByItsActionIsShownDoneAndSaved()
	{
		Boot();

		AchievementProgressManager.GetInstance().ActionContinue();

		GameObject missions = Shop.Open(GUIManager.GUIInterface.GUI_GOALS_MISSIONS);
		GameObject first = Shop.Find(missions, "Mission1");
		Assert.False(Shop.Find(first, "SkipButton").activeSelf);
		Assert.Equal("UI_General_Tick", Shop.Find(first, "SpriteIcon").GetComponent<UISprite>().spriteName);
		Assert.True(Shop.Find(Shop.Find(missions, "Mission2"), "SkipButton").activeSelf);
		Assert.StartsWith("33%", Shop.Label(missions, "ProgressLabel"));
		EngineHost.ApplicationQuit();
		Restart();
		Assert.True(BravoMissionManager.Instance.Get(Constants.DEFAULT_MISSION_1_ID).IsCompleted());
	}

	[Fact]
	public void SkippingTheLastMissionsWithBonbonsRaisesTheMultiplierOnce()
	{
		Boot();
		AchievementProgressManager.GetInstance().ActionContinue();
		Shop.SetCoins(0, 6);
		GameObject missions = Shop.Open(GUIManager.GUIInterface.GUI_GOALS_MISSIONS);

		Shop.Click(Shop.Find(missions, "Mission2"), "SkipButton");
		Shop.Click(Shop.Find(missions, "Mission3"), "SkipButton");

		Assert.Equal(0, Shop.Bonbons);
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetMultiplier());
		Shop.SetCoins(0, 3);
		Shop.Click(Shop.Find(missions, "Mission3"), "SkipButton");
		AchievementProgressManager.GetInstance().ActionContinue();
		Assert.Equal(3, Shop.Bonbons);
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetMultiplier());
	}

	[Fact]
	public void SkipWithTooFewBonbonsOffersBonbonsAndLeavesTheMissionOpen()
	{
		Boot();
		Shop.SetCoins(0, 1);
		GameObject missions = Shop.Open(GUIManager.GUIInterface.GUI_GOALS_MISSIONS);

		Shop.Click(Shop.Find(missions, "Mission2"), "SkipButton");

		GameObject sale = Shop.Root("GUI_SALE");
		Assert.True(sale.activeInHierarchy);
		Assert.Equal("coins_title_handful_of_chocolates", Shop.Label(sale, "LabelTitle"));
		Assert.Equal(1, Shop.Bonbons);
		Assert.False(BravoMissionManager.Instance.Get(Constants.DEFAULT_MISSION_2_ID).IsCompleted());
	}

	[Fact]
	public void AchievementRewardIsCollectedOnceFromTheGoalsList()
	{
		Boot();
		AchievementProgressManager.GetInstance().ActionUseAHelmet();
		GameObject goals = Shop.Open(GUIManager.GUIInterface.GUI_GOALS_ACHIEVEMENTS);
		GameObject row = Shop.Row(goals, "Safety first");

		Shop.Click(row, "CollectRewardButton");
		Shop.Click(row, "CollectRewardButton");

		Assert.Equal(250, Shop.Coins);
		Assert.False(Shop.Find(row, "CollectRewardButton").activeSelf);
		AchievementProgressManager.GetInstance().ActionUseAHelmet();
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(250, Shop.Coins);
		Assert.Empty(PlayerSaveGame.GetInstance().GetRewardsToCollect());
	}

	[Fact]
	public void DailyRewardFromTheSixthEntryIsGivenOncePerDay()
	{
		PlayerSaveGame.GetInstance().SetTimesEntered(5);
		Boot();
		Assert.Equal(GUIManager.GUIInterface.GUI_DAILY_REWARDS, GUIManager.GetInstance().ActualMenu);
		GameObject daily = Shop.Root("GUI_DAILY_REWARD");
		int[] before = Shop.Prizes();

		Shop.Click(daily, "Box0");
		Shop.Click(daily, "Box0");

		int[] after = Shop.Prizes();
		Assert.Single(after.Zip(before, (a, b) => a - b), d => d != 0);
		Assert.True(after[0] - before[0] == 50 || after[0] == before[0]);
		Assert.True(Shop.Find(daily, "Message").activeSelf);
		Shop.Click(daily, "GetIt");
		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, GUIManager.GetInstance().ActualMenu);
		EngineHost.ApplicationQuit();
		Restart();
		Boot();
		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, GUIManager.GetInstance().ActualMenu);
		Assert.False(DailyRewardManager.GetInstance().CanBeRewardedToday());
	}

	[Fact]
	public void WordCollectedLetterByLetterPaysItsPrizeOnce()
	{
		Boot();
		NewDailyChallengeManager challenge = NewDailyChallengeManager.Instance;
		string word = challenge.GetActualWord();
		var results = new NewDailyChallengeManager.DailyChallengeReward[5];
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(word[i], challenge.GetNextLetter());
			results[i] = challenge.NewLetterTaken();
		}
		Assert.Equal(NewDailyChallengeManager.DailyChallengeReward.OneLetter, results[3]);
		Assert.Equal(NewDailyChallengeManager.DailyChallengeReward.OneWord, results[4]);

		GameObject screen = Shop.Open(GUIManager.GUIInterface.GUI_DAILY_CHALLENGE);
		Assert.Equal("500", Shop.Label(screen, "PriceLabel"));
		Shop.Click(screen, "Collect");
		Shop.Click(screen, "Collect");

		Assert.Equal(500, Shop.Coins);
		Assert.False(Shop.Find(screen, "Collect").activeSelf);
		Assert.Equal(' ', challenge.GetNextLetter());
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(5, NewDailyChallengeManager.Instance.GetActualLetterIndex());
		Assert.False(PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());
	}

	[Fact]
	public void UncollectedWordPrizeIsLostAtTheEndOfTheDayAndTheNextWordFollows()
	{
		Boot();
		NewDailyChallengeManager challenge = NewDailyChallengeManager.Instance;
		string phrase = challenge.GetActualPhrase();
		for (int i = 0; i < 5; i++) challenge.NewLetterTaken();
		Assert.True(PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());

		challenge.TestReduceTime(24 * 60 * 60);

		Assert.Equal(phrase.Split(' ')[1], challenge.GetActualWord());
		Assert.False(PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable());
		Assert.Equal(new Vector3(750, 0, 0), challenge.GetActualWordPrice());
		challenge.CollectReward(false);
		Assert.Equal(0, Shop.Coins);
	}

	[Fact]
	public void RewardVideoOfTheDailyRewardPaysItsCoinsAndGoesBack()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		PlayerSaveGame.GetInstance().SetTimesEntered(5);
		PlayerSaveGame.GetInstance().Commit();
		Restart();
		Boot();
		int coins = Shop.Coins;

		Click("Video");

		Until(() => Shown(GUIManager.GUIInterface.GUI_DAILY_REWARDS), 10);
		Assert.Equal(coins + 150, Shop.Coins);
	}

	// A second start, after the first one's tutorial ended (its flag saved as the game saves it): the main menu shows all its buttons.
	static void BootPastTheTutorial()
	{
		Boot();
		PlayerPrefs.SetInt(Constants.HAS_ENDED_TUTORIAL_PREF, 0);
		EngineHost.ApplicationQuit();
		Restart();
		Boot();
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
		BootPastTheTutorial();
		int coins = Shop.Coins;

		SendPromoCode("WELCOME");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_PROMOTION));
		Assert.Equal(coins + 1000, Shop.Coins);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 150);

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
		Environment.SetEnvironmentVariable("GAME_DEEP_LINK", "https://game.example/open?promocode=WELCOME");
		try
		{
			Boot();
			Assert.Equal(1000, Shop.Coins);
			EngineHost.ApplicationQuit();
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
			Environment.SetEnvironmentVariable("GAME_DEEP_LINK", null);
		}
	}
}

static class Promo
{
	// The remote config the game cached on disk at an earlier start; with no config server it is what the game reads.
	public static void CacheConfig(string dataPath)
	{
		File.WriteAllText(Path.Combine(dataPath, ConfigTests.CacheName),
			"{ \"json_version\": \"1\", \"android\": { \"promotional_codes\": [ { \"code\": \"WELCOME\", \"items\": [ " +
			"{ \"item_id\": \"10\", \"purchasable_id\": \"0\", \"amount_to_add\": \"1000\", \"start_date\": \"2020-01-01\", \"end_date\": \"2099-12-31\" } ] } ] } }");
	}
}
