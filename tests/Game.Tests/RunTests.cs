/*
 * Plays the endless run through the host and checks lanes, jumps, edge bumps, deaths, scoring,
 * coins, continues, helmets and what the save keeps. Start calls StartRun, optionally editing the
 * save first, and keeps the runner, the score script and the save for the test. After a Restart
 * click the tests read the runner again from SceneAssembler. Frames, Until and RunJumpingObstacles
 * move time on, Program.Swipe and Tap give input, and Label reads a text straight from a menu's UI
 * root.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless run: started from the main menu's Play as a player who has finished the
// tutorial, driven by frames and swipes through the host; the physics' messages are sent as the engine would.
public class RunTests : GameTest
{

	ForrestControl runner;
	Score score;
	PlayerSaveGame save;

	/// <summary>
	/// savedState acts on the save before the run begins, as the multiplier and coin tests use it.
	/// </summary>
	void Start(Action<PlayerSaveGame> savedState = null)
	{
		runner = StartRun(savedState);
		save = PlayerSaveGame.GetInstance();
		score = SceneAssembler.GetInstance().GetScoreScript();
	}

	static string Label(GUIManager.GUIInterface menu, string name)
	{
		// Passing true includes inactive labels, so a hidden menu's text can be read; First throws
		// if no label has that name.
		return GUIManager.GetInstance().GetGenericUIRoot(menu).GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text;
	}

	void TakeACoin()
	{
		// A coin counts as taken once its object is deactivated; 90 frames bound the wait.
		Coin coin = RunToNext<Coin>();
		RunUntil(() => !coin.gameObject.activeSelf, 90);
	}

	static int HudScore()
	{
		return int.TryParse(Label(GUIManager.GUIInterface.GUI_HUD, "ScoreCounter"), out int n) ? n : 0;
	}

	[Fact]
	public void PlayStartsARunThatMovesAlongTheTrackAndScores()
	{
		Start();
		float z = runner.transform.position.z;
		int points = HudScore();

		RunJumpingObstacles(150);

		Assert.True(runner.transform.position.z > z + 50, "runner at " + runner.transform.position.z);
		Assert.True(HudScore() > points + 40);
		ForrestGeneratedModule[] track = UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>();
		float runnerZ = runner.transform.position.z;
		// The farthest module end must lie 50 m or more ahead and the nearest at most 31 m behind,
		// which holds only if modules already passed are removed.
		Assert.True(track.Max(m => m.transform.position.z + m.DepthDistance) >= runnerZ + 50, "track ahead");
		Assert.True(track.Min(m => m.transform.position.z + m.DepthDistance) >= runnerZ - 30 - 1, "modules behind removed");
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<ForrestSetFilter>(), s => !s.filter && s.road != 1 && s.transform.position.z > runnerZ);
	}

	[Fact]
	public void SwipesChangeLaneAndRoll()
	{
		Start();

		// The run starts in lane 2 at x 4.5; one swipe right moves it to lane 3 at x 7.5 within 15
		// frames, checked to two decimals.
		Program.Swipe("right");
		Program.Frames(15);
		Assert.Equal(3, runner.ActualLane);
		Assert.Equal(7.5f, runner.transform.position.x, 2);

		CharacterController body = runner.GetComponent<CharacterController>();
		float height = body.height;
		// Rolling shrinks the CharacterController at once, and 45 frames later the roll is over
		// and the full height is back.
		Program.Swipe("down");
		Assert.True(runner.isRolling);
		Assert.True(body.height < height);
		Program.Frames(45);
		Assert.False(runner.isRolling);
		Assert.Equal(height, body.height);
		Assert.True(runner.isAlive);
	}

	// The jump follows the runner's animator curve up, falls and lands on the road; each one counts in the jump mission
	// (the first mission of the config's first set).
	[Fact]
	public void EachJumpRisesAboveTheRoadLandsAndCountsInTheJumpMission()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(1, 25,
			"\"missions\": [ { \"mission1\": \"Mission_JumpXTimes\", \"mission2\": \"Mission_Runner\", \"mission3\": \"Mission_GetXCoins\" } ], "));
		Start();
		Program.Frames(30);
		Func<float> jumps = () => BravoMissionManager.Instance.Get("Mission_JumpXTimes").GetCurrentQuantity();

		for (int i = 0; i < 3; i++)
		{
			while (runner.isAlive && (runner.isJumping || ObstacleAhead(-1f, 20f) != null)) RunJumpingObstacles(1);
			float top = 0f, before = jumps();
			Program.Swipe("up");
			Assert.True(runner.isJumping);
			// The predicate records the highest y on every frame until the jump ends, within 60
			// frames.
			Until(() => { top = Math.Max(top, runner.transform.position.y); return !runner.isJumping; }, 60);
			Assert.True(top > 2.5f, "jumped to " + top);
			Assert.InRange(runner.transform.position.y, 0f, 0.01f);
			Assert.Equal(1, SceneAssembler.GetInstance().GetForrestAnimator().GetInteger("animationState"));
			Assert.Equal(before + 1, jumps());
		}
	}

	[Fact]
	public void SecondEdgeBumpInTheWindowKillsOffersAContinueAndSavesTheBest()
	{
		Start();
		Program.Frames(60);

		// From lane 2 the first left reaches lane 1 and the second bumps the edge, leaving the
		// runner alive; the third, 15 frames later, is a second bump inside the window and kills.
		Program.Swipe("left");
		Program.Frames(15);
		Program.Swipe("left");
		Program.Frames(15);
		Assert.True(runner.isAlive);
		Assert.Equal(1, runner.ActualLane);

		Program.Swipe("left");
		Program.Frames(15);

		Assert.False(runner.isAlive);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
		// The score saved at death; the score's next tick may still add the last few metres run.
		Assert.True(save.GetScore() > 0);
		Assert.InRange(save.GetScore(), score.ScoreValue - 2, score.ScoreValue);
	}

	[Fact]
	public void EdgeBumpsFurtherApartThanTheWindowOnlyBounce()
	{
		Start();
		Program.Swipe("left");
		Program.Frames(15);
		Program.Swipe("left");
		// 90 frames between the two bumps outlast the window, so the third left bounces like the
		// second.
		Program.Frames(90);
		Program.Swipe("left");
		Program.Frames(15);

		Assert.True(runner.isAlive);
		Assert.Equal(1, runner.ActualLane);
	}

	// The app closed mid-run (paused, then quit, as a phone closes it) keeps the run's score as the best.
	[Fact]
	public void ClosingTheAppInARunKeepsItsScoreAsTheBestAtTheNextStart()
	{
		Start();
		RunJumpingObstacles(60);
		int points = HudScore();

		Program.Quit();
		Restart();
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);

		Assert.True(points > 0);
		Assert.Equal(points, PlayerSaveGame.GetInstance().GetScore());
		Assert.Equal(points.ToString(), Label(GUIManager.GUIInterface.GUI_MAIN_MENU, "ScoreCounter"));
	}

	[Fact]
	public void AWorseRunLeavesTheSavedBestAlone()
	{
		Start();
		// A best far above what a crash soon after the start can score, so the run's end must
		// leave it as it is.
		save.SetScore(1000000);

		CrashIntoTheEdge();

		Assert.False(runner.isAlive);
		Assert.Equal(1000000, save.GetScore());
	}

	[Fact]
	public void DistanceScoresTimesTheSavedMultiplier()
	{
		Start(saved => saved.SetMultiplier(3));

		RunJumpingObstacles(90);

		// Coins score their 10 points each, not multiplied.
		int points = score.ScoreValue - 10 * score.Coins;
		float z = runner.transform.position.z;
		// With multiplier 3 the distance points stay a multiple of 3 and lie between 3(z - 5) and
		// 3z; at z 100 that is 285 to 300.
		Assert.Equal(0, points % 3);
		Assert.InRange(points, 3 * (z - 5), 3 * z);
	}

	[Fact]
	public void CoinsRunThroughAreCountedShownAndSavedAtDeath()
	{
		Start();

		TakeACoin();

		Assert.True(score.Coins >= 1);
		Assert.Equal(score.Coins.ToString(), Label(GUIManager.GUIInterface.GUI_HUD, "Coin Counter"));
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_NORMAL));

		CrashIntoTheEdge();

		Assert.Equal(score.Coins, save.GetCoin(GlobalPurchaseManager.COIN_NORMAL));
	}

	[Fact]
	public void ARunPausedResumedAndEndedSavesEachCoinOnce()
	{
		// 50 coins saved to start; the pause can already write the run's coins, and the total
		// after death shows each was added once.
		Start(saved => saved.SetCoin(GlobalPurchaseManager.COIN_NORMAL, 50));
		TakeACoin();
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		Click("Resume");
		TakeACoin();

		CrashIntoTheEdge();

		Assert.Equal(50 + score.Coins, save.GetCoin(GlobalPurchaseManager.COIN_NORMAL));
	}

	// The paused app may be closed without a word: what the run saved is on disk by then.
	[Fact]
	public void APausedAppHasTheRunsBestAndCoinsOnDisk()
	{
		Start();
		TakeACoin();
		int points = score.ScoreValue, coins = score.Coins;

		// With no unpause and no quit, Restart reads the save as the pause left it.
		EngineHost.ApplicationPause(true);
		Restart();

		Assert.Equal(points, PlayerSaveGame.GetInstance().GetScore());
		Assert.Equal(coins, PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL));
	}

	[Fact]
	public void RunningStraightIntoACarKills()
	{
		Start();
		CollisionOptions car = RunToNext<CollisionOptions>(o => o.obstacleType == CollisionOptions.ObstacleType.Vehicle);

		Until(() => !runner.isAlive, 90);

		// Death comes at most 1 m before the front of the car's collider, so the runner stops at
		// the car rather than passing it.
		Assert.InRange(runner.transform.position.z, car.GetComponent<Collider>().bounds.min.z - 1f, car.GetComponent<Collider>().bounds.min.z);
		Assert.Equal(-13, SceneAssembler.GetInstance().GetForrestAnimator().GetInteger("animationState"));
		Until(() => Shown(GUIManager.GUIInterface.GUI_CONTINUE), 100);
	}

	[Fact]
	public void ContinueChargesBonbonsResumesTheRunAndDoublesThePriceUntilTheNextRun()
	{
		Start();
		// With 10 bonbons the first continue costs 2, leaving 8, the second is priced 4, and after
		// a Restart the price is 2 again.
		save.SetCoin(GlobalPurchaseManager.COIN_PREMIUM, 10);
		CrashIntoTheEdge();
		Assert.Equal("2", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));

		Click("Continue");
		float z = runner.transform.position.z;
		RunJumpingObstacles(30);

		Assert.Equal(8, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		Assert.True(runner.isAlive);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_HUD));
		Assert.Equal(2, runner.ActualLane);
		Assert.True(runner.transform.position.z > z + 5);

		CrashIntoTheEdge();
		Assert.Equal("4", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));

		// The continue completes a mission, reported before the ranking; the price starts again on the next run.
		Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS));
		Assert.Equal("Continue a run 1 times", Label(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS, "LabelDesc"));
		Program.Frames(30);
		Assert.False(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 200);
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		// Read again because the Restart click starts a new run, so the checks below use that
		// run's runner.
		runner = SceneAssembler.GetInstance().GetForrestControlScript();
		CrashIntoTheEdge();
		Assert.Equal("2", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));
	}

	// Without enough bonbons the continue charges nothing and offers the sale; the store answers its purchase on a later
	// frame, unpaid, and the countdown goes on.
	[Fact]
	public void ContinueWithoutEnoughBonbonsOffersTheSaleRefusedUnpaidAndTheCountdownGoesOn()
	{
		Start();
		CrashIntoTheEdge();

		Click("Continue");

		// With no bonbons the click neither charges nor revives; it opens the sale instead.
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		Assert.False(runner.isAlive);
		Assert.True(GUIManager.GetInstance().IsSaleEnable());

		Click("SpritePriceButton");

		Assert.False(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		// 6 x 30 frames, about six seconds at 30 frames a second, bound the countdown's way into
		// game over.
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 6 * 30);
	}

	[Fact]
	public void TheContinueCountdownRunsOutIntoGameOver()
	{
		Start();
		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));

		// Still on the continue screen after 120 frames and in game over within 60 more, so the
		// countdown ends between 120 and 180 frames.
		Program.Frames(4 * 30);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 60);
	}

	[Fact]
	public void GivingUpEndsInGameOverAndRestartStartsANewRun()
	{
		Start();
		CrashIntoTheEdge();
		int best = score.ScoreValue;

		Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		runner = SceneAssembler.GetInstance().GetForrestControlScript();
		RunJumpingObstacles(30);

		Assert.True(runner.isAlive);
		// 30 frames into the new run the runner is between z 5 and 40, near the start rather than
		// where the last run ended.
		Assert.InRange(runner.transform.position.z, 5f, 40f);
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetNumberOfGames());
		Assert.Equal(best, PlayerSaveGame.GetInstance().GetScore());
	}

	[Fact]
	public void GameOverMenuReturnsToTheMainMenuWithTheNewBest()
	{
		Start();
		CrashIntoTheEdge();
		Click("GiveUp");

		Click("Menu");
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 100);

		Assert.Equal(PlayerSaveGame.GetInstance().GetScore().ToString(), Label(GUIManager.GUIInterface.GUI_MAIN_MENU, "ScoreCounter"));
		Assert.NotEqual("0", Label(GUIManager.GUIInterface.GUI_MAIN_MENU, "ScoreCounter"));
	}

	[Fact]
	public void DoubleTapSpendsAHelmetThatAbsorbsACrashOrWearsOff()
	{
		Start();
		IDataSimple helmets = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(83);
		helmets.SetAmount(1);
		save.UpdatePurchased(helmets, false);

		Program.Tap();
		Program.Tap();

		Assert.True(runner.wearAnItem);
		Assert.Equal(0, SceneAssembler.GetInstance().GetNumberOfHelmets());
		CrashIntoTheEdge();
		// The helmet takes the crash: the runner lives and no longer wears it.
		Assert.True(runner.isAlive);
		Assert.False(runner.wearAnItem);

		RunToLane(4.5f);
		RunJumpingObstacles(90);
		helmets.SetAmount(1);
		save.UpdatePurchased(helmets, false);
		Program.Tap();
		Program.Tap();
		Assert.True(runner.wearAnItem);
		// 305 frames, just over 10 s at 30 frames a second, outlast the helmet, which wears off
		// without a crash.
		RunJumpingObstacles(10 * 30 + 5);
		Assert.False(runner.wearAnItem);
	}
}
