using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Facebook (job 28): the sign-in stand-in answers the Graph calls from what the game itself posted.
public class FacebookServicesTests : GameTest
{
	public FacebookServicesTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
	}

	static FBUserDAO LoggedInPlayer()
	{
		Boot();
		FacebookIntegrationManager.Instance.Login();
		return FacebookIntegrationManager.Instance.GetActualUser();
	}

	static int Coins()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL);
	}

	[Fact]
	public void PostedScoreIsListedInTheFriendsRanking()
	{
		FBUserDAO me = LoggedInPlayer();

		FacebookIntegrationManager.Instance.ShareMeScore(4321);
		FacebookIntegrationManager.Instance.LoadFacebookData();

		FBUserDAO listed = FacebookIntegrationManager.Instance.GetScoreboard().Single(u => u.id == me.id);
		Assert.Equal(4321, listed.score);
		Assert.Equal(4321, FacebookIntegrationManager.Instance.playerScore);
	}

	[Fact]
	public void PlayerWhoLoggedInBeforeIsSignedInAgainAtTheNextStart()
	{
		LoggedInPlayer();

		Restart();
		Boot();

		Assert.True(FacebookIntegrationManager.Instance.IsLogged());
	}

	// The run ends as the game-over does it: the challenge manager is told the score.
	static void Run(int score)
	{
		Frames(10);
		FacebookGameChallengeManager.Instance.NotifyGameFinished(score);
	}

	[Fact]
	public void ChallengeIsSentReceivedWonAndPaidOnce()
	{
		FBUserDAO me = LoggedInPlayer();
		int coins = Coins();

		FacebookGameChallengeManager.Instance.ChallengeFriend(me);
		Run(1000);
		FBRequestDAO sent = FacebookGameChallengeManager.Instance.GetWaitingChallenges().Single();
		FacebookIntegrationManager.Instance.LoadFacebookData();
		FBRequestDAO received = FacebookIntegrationManager.Instance.ChallengeList.Single(r => r.AssociatedChallenge == sent.Id);
		Assert.Equal(1000, received.Score);

		FacebookGameChallengeManager.Instance.AcceptChallenge(received, received.Sender);
		Run(1500);
		FacebookIntegrationManager.Instance.LoadFacebookData();
		FacebookIntegrationManager.Instance.LoadFacebookData();

		Assert.Equal(coins - 50 - 50 + 100, Coins());
	}

	// A friend's challenge as the Graph lists it (the stand-in only lists requests sent by the local player).
	static FBRequestDAO ChallengeFrom(FBUserDAO friend, FBUserDAO me, int score)
	{
		return new FBRequestDAO { Id = "900_" + me.id, Sender = friend, Recipient = me, AppId = FB.AppId, CreatedTime = "2015-01-01T10:00:00+0000",
			Data = new FBGameChallengeDAO(FBGameChallengeDAO.TYPE_CHALLENGE, "friend-challenge", score, false, friend).ToJson() };
	}

	[Fact]
	public void ChallengeWonFromAFriendIsPaidAtOnceAndNotOfferedToCollectAgain()
	{
		FBUserDAO me = LoggedInPlayer();
		FBUserDAO friend = new FBUserDAO(new Dictionary<string, string> { { "id", "200000000000002" }, { "first_name", "Friend" } });
		FBRequestDAO challenge = ChallengeFrom(friend, me, 1000);
		int coins = Coins();

		FacebookGameChallengeManager.Instance.AcceptChallenge(challenge, friend);
		Run(1500);

		Assert.Equal(coins - 50 + 100, Coins());
		Assert.Contains(challenge, FacebookGameChallengeManager.Instance.GetFinishedChallenges());
		Assert.DoesNotContain(challenge, FacebookGameChallengeManager.Instance.GetOpenedChallenges());
	}
}

// Google Play Games (job 29): sign-in on the engine's Social platform through the Play Games stand-in.
public class PlayGamesServicesTests : GameTest
{
	public PlayGamesServicesTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
		// A fresh program has a fresh engine platform (the base resets no UnityEngine statics).
		Social.Active = null;
	}

	static int Coins()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL);
	}

	[Fact]
	public void SignedInPlayerGets5000CoinsAndTheGameReportsReachThePlatform()
	{
		Boot();
		int coins = Coins();

		PlayGamesManager.Instance.SignIn();
		PlayerSaveGame.GetInstance().AddMiles(12.3f);
		SocialIntegrationManager.Instance.SocialPlatform.UnlockAchievement(Constants.ACH_IT_HAPPENS, "achievementDieInXFirstMeters");

		Assert.Equal(coins + 5000, Coins());
		IScore[] scores = null;
		Social.LoadScores("LEADERBOARD_ID_PLACEHOLDER", s => scores = s);
		Assert.Equal(123, scores.Single().value);
		IAchievement[] achievements = null;
		Social.LoadAchievements(a => achievements = a);
		Assert.True(achievements.Single(a => a.id == Constants.ACH_IT_HAPPENS).completed);
	}

	[Fact]
	public void SignInCoinsAreGrantedOnceEvenAcrossSignOutAndRestart()
	{
		Boot();
		PlayGamesManager.Instance.SignIn();
		int coins = Coins();

		PlayGamesManager.Instance.SignOut();
		PlayGamesManager.Instance.SignIn();
		EngineHost.ApplicationQuit();
		Restart();
		Social.Active = null;
		Boot();

		Assert.True(PlayGamesManager.Instance.IsSigned);
		Assert.Equal(coins, Coins());
	}
}

// Ads and offer walls (job 30): SmartAdManager's rules decide the interstitial at the game-play start;
// rewarded videos come from the Fyber stand-in, where a video is always there and plays to its end.
public class AdsServicesTests : GameTest
{
	public AdsServicesTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
	}

	static void StartsBefore(int times)
	{
		PlayerSaveGame.GetInstance().SetTimesEntered(times);
		PlayerSaveGame.GetInstance().Commit();
	}

	static bool InterstitialShown()
	{
		return PlayerPrefs.GetInt("first_intersitial_showed", 0) == 1;
	}

	[Fact]
	public void ThirdStartShowsTheStartupInterstitialToAFreePlayer()
	{
		StartsBefore(2);

		Boot();

		Assert.True(InterstitialShown());
	}

	[Fact]
	public void PremiumPlayerSeesNoInterstitial()
	{
		StartsBefore(2);
		IDataSimple doubleCoins = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(88);
		doubleCoins.SetAmount(1);
		PlayerSaveGame.GetInstance().UpdatePurchased(doubleCoins, false);
		PlayerSaveGame.GetInstance().Commit();

		Boot();

		Assert.False(InterstitialShown());
	}

	[Fact]
	public void SecondStartShowsNoInterstitialYet()
	{
		StartsBefore(1);

		Boot();

		Assert.False(InterstitialShown());
	}

	static int Bonbons()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_PREMIUM);
	}

	void BootWithVideos()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		Boot();
	}

	[Fact]
	public void FinishedVideoGivesItsReward()
	{
		BootWithVideos();
		int bonbons = Bonbons();

		NewVideoManager.Instance.ShowVideo(NewVideoManager.VideoReward.PREMIUM_COIN, 3);

		Assert.Equal(bonbons + 3, Bonbons());
	}

	[Fact]
	public void AbortedVideoGivesNoReward()
	{
		BootWithVideos();
		int bonbons = Bonbons();

		FyberPlugin.FyberCallback.CloseNextAdEarly();
		NewVideoManager.Instance.ShowVideo(NewVideoManager.VideoReward.PREMIUM_COIN, 3);

		Assert.Equal(bonbons, Bonbons());
	}

	[Fact]
	public void NoVideoIsPlayedWhenTheConfigSwitchesTheVideoPartnerOff()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": false }, "));
		Boot();
		int bonbons = Bonbons();

		NewVideoManager.Instance.ShowVideo(NewVideoManager.VideoReward.PREMIUM_COIN, 3);

		Assert.Equal(bonbons, Bonbons());
	}
}

// Analytics and tracking (job 31): the GameAnalytics stand-in records each event as a log line.
public class AnalyticsServicesTests : GameTest
{
	public AnalyticsServicesTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
	}

	[Fact]
	public void FirstStartIsAnInstallationAndEveryStartIsCounted()
	{
		string first = Logged(() => Boot());
		EngineHost.ApplicationQuit();
		Restart();
		string second = Logged(() => Boot());

		Assert.Contains("GameAnalytics design: installations", first);
		Assert.Contains("GameAnalytics design: start_app = 1", first);
		Assert.DoesNotContain("installations", second);
		Assert.Contains("GameAnalytics design: start_app = 2", second);
	}

	[Fact]
	public void GoogleSignInIsTrackedOnlyForAFreshSignIn()
	{
		Social.Active = null;
		Boot();

		string first = Logged(() => PlayGamesManager.Instance.SignIn());
		string again = Logged(() => PlayGamesManager.Instance.SignIn());

		Assert.Contains("GameAnalytics design: Social:Google Games:Sign In", first);
		Assert.DoesNotContain("Sign In", again);
	}
}

// Reminders (job 32): SFNotificationManager, a start object of the scene, schedules local notifications
// through the EtceteraAndroid stand-in.
public class ReminderServicesTests : GameTest
{
	public ReminderServicesTests()
	{
		Environment.SetEnvironmentVariable("http_proxy", ConfigTests.NoServer);
	}

	static List<EtceteraAndroid.Notification> Reminders()
	{
		return EtceteraAndroid.scheduledNotifications.Where(n => n.requestCode > 40 && n.requestCode <= 45).OrderBy(n => n.requestCode).ToList();
	}

	static void StartNotificationManager()
	{
		new GameObject("Notifications").AddComponent<SFNotificationManager>();
		Frames(1);
	}

	[Fact]
	public void RemindersAreScheduledForTheComingDaysAtSixPm()
	{
		Boot();
		DateTime sixToday = DateTime.Now.Date.AddHours(18);

		StartNotificationManager();

		var expected = new List<DateTime>();
		if (DateTime.Now < sixToday.AddSeconds(-1)) expected.Add(sixToday);
		expected.AddRange(new[] { 1, 7, 15, 30 }.Select(days => sixToday.AddDays(days)));
		List<DateTime> scheduled = Reminders().Select(n => n.fireTime).ToList();
		Assert.Equal(expected.Count, scheduled.Count);
		for (int i = 0; i < expected.Count; i++)
			Assert.InRange((scheduled[i] - expected[i]).TotalSeconds, -2, 2);
	}

	[Fact]
	public void SwitchingRemindersOffCancelsThem()
	{
		Boot();
		StartNotificationManager();

		PlayerSaveGame.GetInstance().SetPreferenceNotificationsActivate(false);
		SFNotificationManager.ScheduleNotifications();

		Assert.Empty(Reminders());
	}
}
