using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Power-ups in the run (JOBS.md 11): a pick-up on the track (its trigger sent as the physics would), the start
// boosts the HUD offers, and the HUD countdown. The item data give each power-up 10 s.
public class PowerUpTests : GameTest
{
	const float Duration = 10f;

	ForrestControl runner;
	Score score;
	PlayerSaveGame save;

	void Start(bool videos = false, Action<PlayerSaveGame> savedState = null)
	{
		if (videos) ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		runner = StartRun(savedState);
		save = PlayerSaveGame.GetInstance();
		score = SceneAssembler.GetInstance().GetScoreScript();
		Frames(30);
	}

	static int Seconds(float seconds) { return (int)Math.Ceiling(seconds / FrameTime); }

	static T Hud<T>(string name) where T : Component
	{
		return GUIManager.GetInstance().GetGenericUIRoot(GUIManager.GUIInterface.GUI_HUD).GetComponentsInChildren<T>(true).First(c => c.name == name);
	}

	// The track's pick-up just ahead of the runner, taken as the physics would report it.
	void PickUp(ItemsManager.ItemType item)
	{
		var pickup = new GameObject("PowerUp");
		pickup.transform.position = runner.transform.position + new Vector3(0f, 0f, 2f);
		pickup.AddComponent<BoxCollider>();
		pickup.AddComponent<ActivateItemPowerUp>().itemToActivate = item;
		Frames(1);
		pickup.SendMessage("OnTriggerEnter", runner.GetComponent<CharacterController>());
	}

	[Fact]
	public void HangGliderLiftsTheRunnerWithACountdownAndDropsHimWhenItRunsOut()
	{
		Start();

		PickUp(ItemsManager.ItemType.hang_glider);
		Frames(Seconds(2f));

		Assert.True(runner.hangGlider);
		Assert.True(runner.transform.position.y > 3f, "runner at height " + runner.transform.position.y);
		Assert.Contains("sprite SpritePowerUpCounterTimer", Program.Show());
		Assert.InRange(Hud<UISprite>("SpritePowerUpCounterTimer").fillAmount, 0.7f, 0.85f);
		Assert.True(runner.isAlive);

		Frames(Seconds(Duration - 2f + 0.2f));

		Assert.False(runner.hangGlider);
		Assert.DoesNotContain("SpritePowerUpCounterTimer", Program.Show());
		Assert.False(SceneAssembler.thereIsAPowerupActive);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<HangGlider>(), g => g.gameObject.activeInHierarchy);
	}

	[Fact]
	public void X2DoublesTheDistanceScoreAndTheHudMultiplierUntilItRunsOut()
	{
		Start();

		PickUp(ItemsManager.ItemType.x2_traveled_distance);
		Frames(2);
		Assert.Equal("X2", Hud<UILabel>("Multiplier Counter").text);
		int points = score.ScoreValue;
		float z = runner.transform.position.z;
		Frames(Seconds(3f));
		int gained = score.ScoreValue - points;
		float run = runner.transform.position.z - z;
		Assert.InRange(gained, 2 * run - 4, 2 * run + 4);

		Frames(Seconds(Duration - 3f));

		Assert.Equal("X1", Hud<UILabel>("Multiplier Counter").text);
		Assert.False(runner.x2TravelDistance);
		points = score.ScoreValue;
		z = runner.transform.position.z;
		Frames(Seconds(2f));
		Assert.InRange(score.ScoreValue - points, runner.transform.position.z - z - 2, runner.transform.position.z - z + 2);
	}

	// A start boost in the save is offered on the HUD at the run's start; a click spends one and fires the runner out of the
	// cannon for 300 m (a flight by distance, with no countdown).
	[Fact]
	public void AStartBoostInTheSaveIsOfferedOnTheHudAndItsClickFiresTheRunnerOutOfTheCannon()
	{
		Start(savedState: saved => GlobalPurchaseManager.Instance.IncrementAmount(85, 2));
		Assert.Contains("button StartBoost", Program.Show());
		float speed = runner.velocityVector.z;
		int points = score.ScoreValue;

		Click("StartBoost");

		Assert.Equal(1, Shop.Amount(85));
		Assert.DoesNotContain("StartBoost", Program.Show());
		Assert.True(runner.hangGlider);
		Frames(Seconds(1f));
		Assert.True(runner.velocityVector.z > 3.5f * speed, "speed " + runner.velocityVector.z + " from " + speed);
		Assert.True(score.ScoreValue >= points + 700);
		Assert.True(runner.isAlive);

		Until(() => !runner.hangGlider, Seconds(10f));
		Assert.False(SceneAssembler.thereIsAPowerupActive);
	}

	[Fact]
	public void LawnMowerHoldsTheSpeedCurveAndDrivesThroughObstaclesUntilItRunsOut()
	{
		Start();

		PickUp(ItemsManager.ItemType.lawn_mower);
		Frames(2);
		float target = runner.futureVz;

		Assert.True(runner.lawnMower);
		Assert.False(SceneAssembler.GetInstance().GetLevelManagerScript().enabled);
		Assert.True(runner.isAlive);
		Frames(Seconds(5f));
		Assert.Equal(target, runner.futureVz);

		Frames(Seconds(Duration - 5f));

		Assert.False(runner.lawnMower);
		Assert.True(SceneAssembler.GetInstance().GetLevelManagerScript().enabled);
		Assert.DoesNotContain("SpritePowerUpCounterTimer", Program.Show());
		Frames(Seconds(3f));
		Assert.True(runner.futureVz > target);
	}

	[Fact]
	public void TheShrimpNetCatchesTheCoinsTheRunnerPassesUntilItRunsOut()
	{
		Start();
		for (int i = 0; i < 20 && !UnityEngine.Object.FindObjectsOfType<Coin>().Any(c => c.transform.position.z > runner.transform.position.z + 5); i++) RunJumpingObstacles(15);
		PickUp(ItemsManager.ItemType.shrimp_net);
		Frames(2);
		Collider coin = UnityEngine.Object.FindObjectsOfType<Coin>().First().GetComponent<Collider>();
		int coins = score.Coins;

		runner.gameObject.SendMessage("OnTriggerEnter", coin);
		Assert.Equal(coins, score.Coins);
		Assert.True(coin.enabled);
		((ShrimpNet)UnityEngine.Object.FindObjectOfType(typeof(ShrimpNet))).gameObject.SendMessage("OnTriggerEnter", coin);
		Assert.Equal(coins + 1, score.Coins);

		Frames(Seconds(Duration));

		Assert.False(ForrestCollisionFilter.wearShrimpNet);
		Collider next = UnityEngine.Object.FindObjectsOfType<Coin>().First(c => c.GetComponent<Collider>().enabled).GetComponent<Collider>();
		coins = score.Coins;
		runner.gameObject.SendMessage("OnTriggerEnter", next);
		Assert.Equal(coins + 1, score.Coins);
	}

	[Fact]
	public void ANewPickUpEndsThePowerUpInUse()
	{
		Start();
		PickUp(ItemsManager.ItemType.hang_glider);
		Frames(Seconds(1f));

		PickUp(ItemsManager.ItemType.x2_traveled_distance);
		Frames(2);

		Assert.False(runner.hangGlider);
		Assert.True(runner.x2TravelDistance);
		Assert.IsType<ItemTraveledDistanceX2>(SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive);
		Frames(Seconds(Duration - 2f));
		Assert.True(runner.x2TravelDistance);
		Assert.True(Hud<UISprite>("SpritePowerUpCounterTimer").alpha > 0f);
	}

	// The HUD's helmet button shows the equipped helmet, crossed out while none is stored, and puts a stored one on.
	[Fact]
	public void TheHudHelmetButtonPutsOnAStoredHelmetAndNothingWithoutOne()
	{
		Start(savedState: saved => GlobalPurchaseManager.Instance.IncrementAmount(83, 1));
		Assert.Contains("sprite StartHelmet: helmet_helix", Program.Show());
		Assert.DoesNotContain("Cross", Program.Show());
		Assert.DoesNotContain("StartBoost", Program.Show());

		Click("StartHelmet");

		Assert.True(runner.wearAnItem);
		Assert.Equal(0, Shop.Amount(83));
		Assert.Contains("sprite SpritePowerUpCounterTimer", Program.Show());
		Assert.Contains("sprite Cross", Program.Show());

		Until(() => !runner.wearAnItem, Seconds(Duration + 1f));
		Click("StartHelmet");
		Assert.False(runner.wearAnItem);
	}

	// The video continue (JOBS.md 10): offered on death while a video is ready, once per run.
	[Fact]
	public void AFinishedVideoResumesTheRunOncePerRun()
	{
		Start(videos: true);
		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE_EXTENDED));

		Program.Click("ContinueVideo");
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE_VIDEO));
		Program.Click("WatchVideo");
		float z = runner.transform.position.z;
		Frames(30);

		Assert.True(runner.isAlive);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_HUD));
		Assert.True(runner.transform.position.z > z + 5);
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));

		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
	}

	[Fact]
	public void WithoutTheVideoPartnerDeathOffersOnlyThePaidContinue()
	{
		Start();
		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
	}

}
