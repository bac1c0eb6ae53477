using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Facebook: the Facebook screens from the main menu's Leaderboard and the game-over ranking, on the social
// service stand-in (its friends Anna 25000, Ben 1200 and Carla 400, and Ben's pending challenge to beat 30 points).
public class FacebookServicesTests : GameTest
{
	public FacebookServicesTests()
	{
		// A fresh program has a fresh engine platform, with nobody signed in to Google Play.
		Social.Active = null;
	}

	static int Coins { get { return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL); } }

	static GameObject Screen(GUIManager.GUIInterface menu)
	{
		return GUIManager.GetInstance().GetGenericUIRoot(menu).gameObject;
	}

	// The main menu's Leaderboard: the friends screen's Facebook button logs in and opens the friends' list.
	static void ConnectFromTheMainMenu()
	{
		Click("Leaderboard");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FRIENDS));
		Click("FacebookConnect");
		Until(() => Shown(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE), 30);
	}

	// The rows of a list on the screen: name and points (or state) each.
	static string[] Listed(GUIManager.GUIInterface menu)
	{
		return Screen(menu).GetComponentsInChildren<UILabel>().Where(l => l.name.StartsWith("NameLabel")).Select(l => l.transform.parent)
			.Select(row => Label(row, "NameLabel") + " " + (Label(row, "PointsLabel") ?? row.Find("State").Cast<Transform>().Single(t => t.gameObject.activeSelf).name)).ToArray();
	}

	static string Label(Transform row, string prefix)
	{
		UILabel label = row.GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.name.StartsWith(prefix));
		return label != null ? label.text : null;
	}

	// The path for a click in the row of the named friend, as the screen shows it.
	static string RowPath(string name)
	{
		string line = Program.Show().Split('\n').First(l => l.EndsWith("/NameLabel: " + name));
		return line.Substring("  label ".Length, line.IndexOf("/NameLabel") - "  label ".Length);
	}

	// Crashes the run under way and gives up, to the ranking (or the screen given).
	static void LoseTheRun(GUIManager.GUIInterface end = GUIManager.GUIInterface.GUI_GAMEOVER_1)
	{
		Frames(30);
		CrashIntoTheEdge();
		Click("GiveUp");
		Until(() => Shown(end), 200);
	}

	// The challenge screen's Play, played to the challenge's result screen; the coins the run picked up.
	static int PlayTheChallenge(GUIManager.GUIInterface result)
	{
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		LoseTheRun(result);
		return SceneAssembler.GetInstance().GetScoreScript().Coins;
	}

	[Fact]
	public void RankingConnectListsTheFriendsAndThePostedBestOfTheNextRunsAlsoAtTheNextStart()
	{
		StartRun();
		LoseTheRun();
		Assert.Contains("Bubba 1000000", Listed(GUIManager.GUIInterface.GUI_GAMEOVER_1));

		Click("Connect");
		Until(() => Listed(GUIManager.GUIInterface.GUI_GAMEOVER_1).Contains("Anna 25000"), 30);

		Assert.Equal(new[] { "Anna 25000", "Ben 1200", "Carla 400", "Player 0" }, Listed(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Assert.False(Screen(GUIManager.GUIInterface.GUI_GAMEOVER_1).transform.Find("Connect").gameObject.activeSelf);
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		LoseTheRun();
		string best = "Player " + PlayerSaveGame.GetInstance().GetScore();
		Assert.NotEqual("Player 0", best);
		// The best is posted as this ranking opens and the service answers later: the next game over lists it.
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		LoseTheRun();
		Assert.Contains(best, Listed(GUIManager.GUIInterface.GUI_GAMEOVER_1));

		StartAgain();
		Click("Leaderboard");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE));
		Assert.Contains(best, Listed(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE));
	}

	[Fact]
	public void InviteGoesToTheFriendTickedInTheRequestDialogAndIsKept()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		try
		{
			Environment.SetEnvironmentVariable("FACEBOOK_REQUEST_TO", "Carla");
			Click("Invite");
		}
		finally { Environment.SetEnvironmentVariable("FACEBOOK_REQUEST_TO", null); }

		StartAgain();
		// What the friend's own game would find waiting for her.
		List<object> requests = null;
		FB.API("100000000000004/apprequests", Facebook.HttpMethod.GET, r => requests = FBUtilComunication.DeserializeAppRequest(r.Text));
		Frames(1);
		Dictionary<string, object> invite = (Dictionary<string, object>)requests.Single();
		Assert.Equal("Player", ((Dictionary<string, object>)invite["from"])["name"]);
		Assert.Equal("Can you beat my score?", invite["message"]);
	}

	[Fact]
	public void ClosingTheRequestDialogWithoutAFriendInvitesNobody()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();

		string log = Logged(() => Click("Invite"));

		Assert.DoesNotContain("FB request", log);
		Click("Back");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_MAIN_MENU));
	}

	[Fact]
	public void FriendsScreenAndChallengeDialogLeadBackWithoutABet()
	{
		StartPastTheTutorial();
		Click("Leaderboard");
		Click("Back");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_MAIN_MENU));
		ConnectFromTheMainMenu();
		int coins = Coins;

		Click(RowPath("Anna") + "/InviteButton");
		Click("Close");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE));
		Assert.Equal(coins, Coins);
	}

	[Fact]
	public void PlayerSignedInToGooglePlayButNeverToFacebookGetsThePlayGamesLeaderboard()
	{
		Local platform = (Local)Social.Active;
		StartPastTheTutorial();
		Click("Settings");
		Click("GooglePlay");
		Click("Back");

		Click("Leaderboard");

		Assert.Equal(1, platform.leaderboardUIShown);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_MAIN_MENU));
	}

	[Fact]
	public void ChallengeToAFriendIsSentAfterTheRunAndWaitsForHer()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		int coins = Coins;

		Click(RowPath("Carla") + "/InviteButton");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_CHALLENGE_INFO));
		Assert.Contains("label Name2: Carla", Program.Show());
		int picked = 0;
		string log = Logged(() => picked = PlayTheChallenge(GUIManager.GUIInterface.GUI_FACEBOOK_SCORE_AND_OPONENT_TURN));

		Assert.Contains("label Player2Name: Carla\n  label Score: " + SceneAssembler.GetInstance().GetScoreScript().ScoreValue + "\n", Program.Show());
		Assert.Equal(coins - 50 + picked, Coins);
		Assert.Matches("FB request [0-9_]+ from Player to Carla: ch", log);
		Click("Close");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_MAIN_MENU));
		Click("Leaderboard");
		Click("Challenges");
		Assert.Equal(new[] { "Carla LabelWait", "Ben AcceptDeclineButtons" }, Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
	}

	[Fact]
	public void FriendsPendingChallengeIsAcceptedWonAndPaidOnce()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		Click("Challenges");
		Assert.Equal(new[] { "Ben AcceptDeclineButtons" }, Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
		int coins = Coins;

		Click("Accept");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_CHALLENGE_INFO));
		Assert.Contains("label Name1: Ben", Program.Show());
		int picked = PlayTheChallenge(GUIManager.GUIInterface.GUI_FACEBOOK_END_CHALLENGE);

		int score = SceneAssembler.GetInstance().GetScoreScript().ScoreValue;
		Assert.True(score > 30);
		Assert.Contains("label WinnerName: Player\n  label WinnerPoints: " + score + "\n", Program.Show());
		Assert.Contains("label LoserName: Ben\n  label LoserPoints: 30\n", Program.Show());
		Assert.Equal(coins - 50 + 100 + picked, Coins);
		Click("Close");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
		Assert.Empty(Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
		Click("Finished");
		Assert.Equal(new[] { "Ben FinishResultWin" }, Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_FINISH));

		coins = Coins;
		StartAgain();
		Click("Leaderboard");
		Click("Challenges");
		Assert.Empty(Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
		Click("Finished");
		Assert.Equal(new[] { "Ben FinishResultWin" }, Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_FINISH));
		Assert.Equal(coins, Coins);
		Program.Key("Escape");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE));
	}

	[Fact]
	public void DeclinedChallengeIsGoneForGoodWithoutABet()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		Click("Challenges");
		int coins = Coins;

		Click("Decline");

		Assert.Empty(Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
		Assert.Equal(coins, Coins);
		StartAgain();
		Click("Leaderboard");
		Click("Challenges");
		Assert.Empty(Listed(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN));
	}

	// A start opened with a link: the splash's automatic login asks for it too, and its screen still shows in the game.
	static void StartAgainOpenedWith(string link)
	{
		Environment.SetEnvironmentVariable("GAME_DEEP_LINK", link);
		try { StartAgain(); }
		finally { Environment.SetEnvironmentVariable("GAME_DEEP_LINK", null); }
	}

	[Fact]
	public void PromoLinkShowsItsScreenToAPlayerLoggedInAtAnEarlierStart()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();

		StartAgainOpenedWith("https://game.example/open?promocode=NOPE");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_PROMOCODE_ERROR));
		Assert.Equal(SFPromoCodesManager.ErrorType.IsNotValid, SFPromoCodesManager.Instance.Data.Error);
	}

	[Fact]
	public void ActionObjectLinkToAPublishedChallengeReachesThePromoCodeCheck()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		Click(RowPath("Carla") + "/InviteButton");
		string log = Logged(() => PlayTheChallenge(GUIManager.GUIInterface.GUI_FACEBOOK_SCORE_AND_OPONENT_TURN));
		string action = System.Text.RegularExpressions.Regex.Match(log, "FB actions: {\"id\":\"([0-9]+)\"").Groups[1].Value;

		StartAgainOpenedWith("https://game.example/open?fb_action_types=runforresrrun:send&action_object_map=" + action);

		Assert.True(Shown(GUIManager.GUIInterface.GUI_PROMOCODE_ERROR));
		Assert.Equal(SFPromoCodesManager.ErrorType.NoPromoCode, SFPromoCodesManager.Instance.Data.Error);
	}

	// A logged-in player's run, with its ghost.
	static FacebookGuyControl GhostRun()
	{
		StartPastTheTutorial();
		ConnectFromTheMainMenu();
		Click("Back");

		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		return UnityEngine.Object.FindObjectsOfType<FacebookGuyControl>().Single();
	}

	[Fact]
	public void LoggedInPlayersRunHasTheGhostOfTheNextFriendToBeat()
	{
		FacebookGuyControl ghost = GhostRun();
		Transform runner = SceneAssembler.GetInstance().GetForrestTransform();
		// It waits ahead, then keeps a few steps in front of the runner.
		RunJumpingObstacles(150);

		Assert.True(ghost.isAlive);
		Assert.Equal("Ben", ghost.transform.Find("FacebookAvatar/AvatarName").GetComponent<TextMesh>().text);
		Assert.Equal(1200f, ghost.GetPoints());
		Assert.InRange(ghost.transform.position.z - runner.position.z, 0f, 10f);
	}

	// The ghost runs into a car in the middle lane, a barrier beside it on the right: it changes to the free lane on the left.
	[Fact]
	public void GhostChangesToTheLaneWithNoObstacleAhead()
	{
		FacebookGuyControl ghost = GhostRun();

		RunUntil(() => ghost.isChangingTrack, 300);

		Vector3 at = ghost.transform.position;
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<CollisionOptions>(), o => o.obstacleType == CollisionOptions.ObstacleType.Vehicle
			&& Mathf.Abs(o.transform.position.x - at.x) < 1f && Mathf.Abs(o.GetComponent<Collider>().bounds.min.z - at.z) < 1f);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<CollisionOptions>(), o => o.name == "Barrier"
			&& o.transform.position.x - at.x > 2f && Mathf.Abs(o.transform.position.z - at.z) < 4f);
		Assert.Equal(1, ghost.actualLane);
	}
}

// Google Play Games: sign-in on the engine's Social platform through the Play Games stand-in.
public class PlayGamesServicesTests : GameTest
{
	public PlayGamesServicesTests()
	{
		// A fresh program has a fresh engine platform (the base resets no UnityEngine statics).
		Social.Active = null;
	}

	static int Coins()
	{
		return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL);
	}

	// Signed in with the settings' Google Play button: 5000 coins; what the run reports reaches the platform (the miles
	// run, the achievement an early death unlocks).
	[Fact]
	public void SignedInPlayerGets5000CoinsAndTheGameReportsReachThePlatform()
	{
		StartPastTheTutorial();
		int coins = Coins();
		Click("Settings");
		Click("GooglePlay");
		Frames(1);
		Assert.Equal(coins + 5000, Coins());
		Click("Back");
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);

		CrashIntoTheEdge();

		IScore[] scores = null;
		Social.LoadScores("LEADERBOARD_ID_PLACEHOLDER", s => scores = s);
		IAchievement[] achievements = null;
		Social.LoadAchievements(a => achievements = a);
		Frames(1);
		Assert.Equal(Convert.ToInt64(PlayerSaveGame.GetInstance().GetMiles() * 10f), scores.Single().value);
		Assert.True(achievements.Single(a => a.id == Constants.ACH_IT_HAPPENS).completed);
	}

	// The settings' Google Play button signs in, out and in again: the coins are paid once; a sign-in is tracked when the
	// player asks for it, not when the next start signs in on its own.
	[Fact]
	public void SignInCoinsArePaidOnceAndOnlyThePlayersSignInsAreTracked()
	{
		StartPastTheTutorial();
		Click("Settings");
		Click("GooglePlay");
		Frames(1);
		int coins = Coins();

		Click("GooglePlay");
		string again = Logged(() => { Click("GooglePlay"); Frames(1); });
		EngineHost.ApplicationQuit();
		Restart();
		Social.Active = null;
		string next = Logged(() => Boot());

		Assert.True(PlayGamesManager.Instance.IsSigned);
		Assert.Equal(coins, Coins());
		Assert.Contains("GameAnalytics design: Social:Google Games:Sign In", again);
		Assert.DoesNotContain("Sign In", next);
	}

	// The goals screen's Google Play button signs a signed-out player in, then opens the platform's achievements.
	[Fact]
	public void GoalsGooglePlayButtonSignsInAndOpensTheAchievements()
	{
		Local platform = (Local)Social.Active;
		StartPastTheTutorial();
		Click("Missions");
		Click("Achievements");
		Assert.False(PlayGamesManager.Instance.IsSigned);

		Click("AndroidButton");

		Assert.True(PlayGamesManager.Instance.IsSigned);
		Assert.Equal(1, platform.achievementsUIShown);
		Assert.Contains("label Label: " + Localization.Get("goals_google_view"), Program.Show());
	}
}

// Ads and offer walls: SmartAdManager's rules decide the interstitial at the game-play start;
// rewarded videos come from the Fyber stand-in, where a video is always there and plays to its end.
public class AdsServicesTests : GameTest
{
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

	// The main menu's mystery box comes after its video; a video closed before its end gives no box.
	[Fact]
	public void AVideoClosedBeforeItsEndGivesNoReward()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		StartPastTheTutorial();

		FyberPlugin.FyberCallback.CloseNextAdEarly();
		Click("MysteryBox");
		Frames(30);

		Assert.False(OnScreen(GUIManager.GUIInterface.GUI_MYSTERY_BOX));
	}
}

// Analytics and tracking: the GameAnalytics stand-in records each event as a log line.
public class AnalyticsServicesTests : GameTest
{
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
	public void EachEndOfGameMetricHasItsOwnEvent()
	{
		StartRun();
		Frames(30);
		CrashIntoTheEdge();

		string log = Logged(() => { Click("GiveUp"); Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 200); });

		foreach (string metric in new[] { "points", "meters", "coins", "bonbons", "time", "helmets", "modules", "speed" })
			Assert.Matches("GameAnalytics design: end_game:multiplier:[0-9]+:continue0:" + metric + " = ", log);
	}
}

// Reminders: SFNotificationManager, a start object of the game-play scene, schedules local notifications
// through the EtceteraAndroid stand-in at each start.
public class ReminderServicesTests : GameTest
{
	static List<EtceteraAndroid.Notification> Reminders()
	{
		return EtceteraAndroid.scheduledNotifications.Where(n => n.requestCode > 40 && n.requestCode <= 45).OrderBy(n => n.requestCode).ToList();
	}

	[Fact]
	public void EachStartSchedulesTheRemindersForTheComingDaysAtSixPm()
	{
		Boot();
		DateTime sixToday = DateTime.Now.Date.AddHours(18);

		var expected = new List<DateTime>();
		if (DateTime.Now < sixToday.AddSeconds(-10)) expected.Add(sixToday);
		expected.AddRange(new[] { 1, 7, 15, 30 }.Select(days => sixToday.AddDays(days)));
		List<EtceteraAndroid.Notification> scheduled = Reminders();
		Assert.Equal(expected.Count, scheduled.Count);
		for (int i = 0; i < expected.Count; i++)
			Assert.InRange((scheduled[i].fireTime - expected[i]).TotalSeconds, -20, 20);
		Assert.DoesNotContain(scheduled, n => n.subtitle.StartsWith("notification_text"));
	}

	[Fact]
	public void RemindersSwitchedOffAreCancelledAtTheNextStart()
	{
		Boot();
		Assert.NotEmpty(Reminders());
		PlayerSaveGame.GetInstance().SetPreferenceNotificationsActivate(false);
		PlayerSaveGame.GetInstance().Commit();
		EngineHost.ApplicationQuit();
		Restart();

		Boot();

		Assert.Empty(Reminders());
	}
}
