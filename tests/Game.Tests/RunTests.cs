using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless run (JOBS.md 6-10, 12): started from the main menu's Play as a player who has finished the
// tutorial, driven by frames and swipes through the host; the physics' messages are sent as the engine would.
public class RunTests : GameTest
{

	ForrestControl runner;
	Score score;
	PlayerSaveGame save;

	// Boots to the main menu, marks the tutorial done (as its end trigger does), applies the saved state a test
	// needs and presses Play, which reloads the game-play scene into a run.
	void StartRun(Action<PlayerSaveGame> savedState = null)
	{
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
		save = PlayerSaveGame.GetInstance();
		PlayerPrefs.SetInt(Constants.HAS_ENDED_TUTORIAL_PREF, 0);
		savedState?.Invoke(save);
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		runner = SceneAssembler.GetInstance().GetForrestControlScript();
		score = SceneAssembler.GetInstance().GetScoreScript();
	}

	static void Click(string name)
	{
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name);
		Program.Click(name);
	}

	static string Label(GUIManager.GUIInterface menu, string name)
	{
		return GUIManager.GetInstance().GetGenericUIRoot(menu).GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text;
	}

	static int HudScore()
	{
		return int.TryParse(Label(GUIManager.GUIInterface.GUI_HUD, "ScoreCounter"), out int n) ? n : 0;
	}

	// Two bumps into the left edge lane within the 2.5 s window: the side crash.
	void CrashIntoTheEdge()
	{
		Program.Swipe("left");
		Program.Frames(15);
		Program.Swipe("left");
		Program.Frames(15);
		Program.Swipe("left");
		Program.Frames(15);
	}

	// Runs until the runner meets the nearest component T ahead in its lane, as the physics would bring them together.
	T RunInto<T>() where T : Component
	{
		T target = null;
		Until(() => (target = UnityEngine.Object.FindObjectsOfType<T>()
			.Where(c => c.transform.position.z > runner.transform.position.z + 1 && Mathf.Abs(c.transform.position.x - runner.transform.position.x) < 1)
			.OrderBy(c => c.transform.position.z).FirstOrDefault()) != null, 300);
		Until(() => runner.transform.position.z >= target.transform.position.z - 1.5f, 300);
		return target;
	}

	void HitHeadOn(Collider obstacle)
	{
		runner.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit {
			collider = obstacle, point = new Vector3(obstacle.transform.position.x, 1f, obstacle.bounds.min.z), normal = new Vector3(0, 0, -1) });
	}

	[Fact]
	public void PlayStartsARunThatMovesAlongTheTrackAndScores()
	{
		StartRun();
		float z = runner.transform.position.z;
		int points = HudScore();

		Program.Frames(150);

		Assert.True(runner.transform.position.z > z + 50, "runner at " + runner.transform.position.z);
		Assert.True(HudScore() > points + 40);
		ForrestGeneratedModule[] track = UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>();
		float runnerZ = runner.transform.position.z;
		Assert.True(track.Max(m => m.transform.position.z + m.DepthDistance) >= runnerZ + 50, "track ahead");
		Assert.True(track.Min(m => m.transform.position.z + m.DepthDistance) >= runnerZ - 30 - 1, "modules behind removed");
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<CollisionOptions>(), o => o.transform.position.z > runnerZ);
	}

	[Fact]
	public void SwipesChangeLaneRollAndJump()
	{
		StartRun();

		Program.Swipe("right");
		Program.Frames(15);
		Assert.Equal(3, runner.ActualLane);
		Assert.Equal(7.5f, runner.transform.position.x, 2);

		CharacterController body = runner.GetComponent<CharacterController>();
		float height = body.height;
		Program.Swipe("down");
		Assert.True(runner.isRolling);
		Assert.True(body.height < height);
		Program.Frames(45);
		Assert.False(runner.isRolling);
		Assert.Equal(height, body.height);

		Program.Swipe("up");
		Assert.True(runner.isJumping);
		Assert.Equal(2, SceneAssembler.GetInstance().GetForrestAnimator().GetInteger("animationState"));
	}

	[Fact]
	public void SecondEdgeBumpInTheWindowKillsOffersAContinueAndSavesTheBest()
	{
		StartRun();
		Program.Frames(60);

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
		StartRun();
		Program.Swipe("left");
		Program.Frames(15);
		Program.Swipe("left");
		Program.Frames(90);
		Program.Swipe("left");
		Program.Frames(15);

		Assert.True(runner.isAlive);
		Assert.Equal(1, runner.ActualLane);
	}

	[Fact]
	public void AWorseRunLeavesTheSavedBestAlone()
	{
		StartRun();
		save.SetScore(1000000);

		CrashIntoTheEdge();

		Assert.False(runner.isAlive);
		Assert.Equal(1000000, save.GetScore());
	}

	[Fact]
	public void DistanceScoresTimesTheSavedMultiplier()
	{
		StartRun(saved => saved.SetMultiplier(3));

		Program.Frames(90);

		int points = score.ScoreValue;
		float z = runner.transform.position.z;
		Assert.Equal(0, points % 3);
		Assert.InRange(points, 3 * (z - 5), 3 * z);
	}

	[Fact]
	public void CoinsTakenAreCountedShownAndSavedAtDeath()
	{
		StartRun();
		Coin coin = RunInto<Coin>();
		runner.gameObject.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
		coin.gameObject.SendMessage("OnTriggerEnter", runner.GetComponent<CharacterController>());

		Assert.Equal(1, score.Coins);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal("1", Label(GUIManager.GUIInterface.GUI_HUD, "Coin Counter"));
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_NORMAL));

		CrashIntoTheEdge();

		Assert.Equal(1, save.GetCoin(GlobalPurchaseManager.COIN_NORMAL));
	}

	[Fact]
	public void HeadOnIntoAnObstacleKills()
	{
		StartRun();
		CollisionOptions car = RunInto<CollisionOptions>();

		HitHeadOn(car.GetComponent<Collider>());

		Assert.False(runner.isAlive);
		Assert.Equal(-13, SceneAssembler.GetInstance().GetForrestAnimator().GetInteger("animationState"));
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
	}

	[Fact]
	public void AnExtraLifeAbsorbsAHeadOnHitAndSmashesTheObstacle()
	{
		StartRun();
		CollisionOptions car = RunInto<CollisionOptions>();
		runner.lives = 2;
		int points = score.ScoreValue;

		HitHeadOn(car.GetComponent<Collider>());
		Program.Frames(5);

		Assert.True(runner.isAlive);
		Assert.Equal(1, runner.lives);
		Assert.False(car.gameObject.activeSelf);
		Assert.True(score.ScoreValue >= points + 50);
	}

	[Fact]
	public void ContinueChargesBonbonsResumesTheRunAndDoublesThePrice()
	{
		StartRun();
		save.SetCoin(GlobalPurchaseManager.COIN_PREMIUM, 10);
		CrashIntoTheEdge();
		Assert.Equal("2", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));

		Click("Continue");
		float z = runner.transform.position.z;
		Program.Frames(30);

		Assert.Equal(8, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		Assert.True(runner.isAlive);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_HUD));
		Assert.Equal(2, runner.ActualLane);
		Assert.True(runner.transform.position.z > z + 5);

		CrashIntoTheEdge();
		Assert.Equal("4", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));
	}

	[Fact]
	public void ContinueWithoutEnoughBonbonsChargesNothingAndOffersTheSale()
	{
		StartRun();
		CrashIntoTheEdge();

		Click("Continue");

		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		Assert.False(runner.isAlive);
		Assert.True(GUIManager.GetInstance().IsSaleEnable());
	}

	[Fact]
	public void TheContinueCountdownRunsOutIntoGameOver()
	{
		StartRun();
		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));

		Program.Frames(4 * 30);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 60);
	}

	[Fact]
	public void TheContinuePriceStartsAgainOnTheNextRun()
	{
		StartRun();
		save.SetCoin(GlobalPurchaseManager.COIN_PREMIUM, 10);
		CrashIntoTheEdge();
		Click("Continue");
		Program.Frames(30);
		CrashIntoTheEdge();
		Click("GiveUp");
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 200);
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		runner = SceneAssembler.GetInstance().GetForrestControlScript();

		CrashIntoTheEdge();

		Assert.Equal("2", Label(GUIManager.GUIInterface.GUI_CONTINUE, "LabelPrice"));
	}

	[Fact]
	public void AMissionCompletedInTheRunIsReportedBeforeTheGameOverScreen()
	{
		StartRun();
		save.SetCoin(GlobalPurchaseManager.COIN_PREMIUM, 10);
		CrashIntoTheEdge();
		Click("Continue");
		Program.Frames(30);
		CrashIntoTheEdge();

		Click("GiveUp");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS));
		Assert.Equal("Continue a run 1 times", Label(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS, "LabelDesc"));
		Program.Frames(30);
		Assert.False(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Until(() => Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1), 200);
	}

	[Fact]
	public void GivingUpEndsInGameOverAndRestartStartsANewRun()
	{
		StartRun();
		CrashIntoTheEdge();
		int best = score.ScoreValue;

		Click("GiveUp");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_GAMEOVER_1));
		Click("Restart");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		runner = SceneAssembler.GetInstance().GetForrestControlScript();
		Program.Frames(30);

		Assert.True(runner.isAlive);
		Assert.InRange(runner.transform.position.z, 5f, 40f);
		Assert.Equal(2, PlayerSaveGame.GetInstance().GetNumberOfGames());
		Assert.Equal(best, PlayerSaveGame.GetInstance().GetScore());
	}

	[Fact]
	public void GameOverMenuReturnsToTheMainMenuWithTheNewBest()
	{
		StartRun();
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
		StartRun();
		IDataSimple helmets = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(83);
		helmets.SetAmount(1);
		save.UpdatePurchased(helmets, false);

		Program.Tap();
		Program.Tap();

		Assert.True(runner.wearAnItem);
		Assert.Equal(0, SceneAssembler.GetInstance().GetNumberOfHelmets());
		CrashIntoTheEdge();
		Assert.True(runner.isAlive);
		Assert.False(runner.wearAnItem);

		Program.Frames(90);
		helmets.SetAmount(1);
		save.UpdatePurchased(helmets, false);
		Program.Tap();
		Program.Tap();
		Assert.True(runner.wearAnItem);
		Program.Frames(10 * 30 + 5);
		Assert.False(runner.wearAnItem);
	}

	[Fact]
	public void TheFirstLaunchRunsTheTutorialTrack()
	{
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Program.Frames(30);

		Assert.Equal(23, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));
		Assert.All(UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>(), m => Assert.StartsWith("M_Tutorial", m.name));
		Assert.Equal(12f, SceneAssembler.GetInstance().GetLevelManagerScript().forrestInitialSpeed);
	}
}
