using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Power-ups in the run: the track's pick-ups, reached by swipes, the start boosts the HUD offers, and the
// HUD countdown. The item data give each power-up 10 s.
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

	static T Hud<T>(string name) where T : Component
	{
		return GUIManager.GetInstance().GetGenericUIRoot(GUIManager.GUIInterface.GUI_HUD).GetComponentsInChildren<T>(true).First(c => c.name == name);
	}

	// The track's next pick-up of that item, run to and taken (its collider off: it is taken once).
	void Take(ItemsManager.ItemType item, Func<bool> taken)
	{
		ActivateItemPowerUp pickup = RunToNext<ActivateItemPowerUp>(p => p.itemToActivate == item);
		RunUntil(() => !pickup.GetComponent<Collider>().enabled, Seconds(3f));
		Assert.True(taken());
	}

	// The middle lane holds the track's obstacles and coins, no power-ups.
	const float Middle = 4.5f;

	[Fact]
	public void HangGliderLiftsTheRunnerWithACountdownAndDropsHimWhenItRunsOut()
	{
		Start();

		Take(ItemsManager.ItemType.hang_glider, () => runner.hangGlider);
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

		Take(ItemsManager.ItemType.x2_traveled_distance, () => runner.x2TravelDistance);
		RunToLane(Middle);
		Assert.Equal("X2", Hud<UILabel>("Multiplier Counter").text);
		// Coins taken on the way score their own 10 points each.
		int points = score.ScoreValue - 10 * score.Coins;
		float z = runner.transform.position.z;
		RunJumpingObstacles(Seconds(3f));
		int gained = score.ScoreValue - 10 * score.Coins - points;
		float run = runner.transform.position.z - z;
		Assert.InRange(gained, 2 * run - 4, 2 * run + 4);

		RunUntil(() => !runner.x2TravelDistance, Seconds(Duration));

		Assert.Equal("X1", Hud<UILabel>("Multiplier Counter").text);
		points = score.ScoreValue - 10 * score.Coins;
		z = runner.transform.position.z;
		RunJumpingObstacles(Seconds(2f));
		Assert.InRange(score.ScoreValue - 10 * score.Coins - points, runner.transform.position.z - z - 2, runner.transform.position.z - z + 2);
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

	// A +4 in the save is offered on the HUD beside the boosts; a click adds 4 to the run's multiplier and spends one.
	[Fact]
	public void APlusFourInTheSaveIsOfferedOnTheHudAndItsClickAddsFourToTheMultiplier()
	{
		Start(savedState: saved => GlobalPurchaseManager.Instance.IncrementAmount(84, 2));
		Assert.Contains("label Multiplier Counter: X1", Program.Show());

		Click("StartPlus4");

		Assert.Equal(1, Shop.Amount(84));
		Assert.DoesNotContain("StartPlus4", Program.Show());
		Assert.True(runner.plus4IsActive);
		Frames(2);
		Assert.Contains("label Multiplier Counter: X5", Program.Show());
	}

	// The mower's extra lives: a car run into head-on is smashed for 50 points and the run goes on.
	[Fact]
	public void LawnMowerHoldsTheSpeedCurveAndSmashesACarUntilItRunsOut()
	{
		Start();

		Take(ItemsManager.ItemType.lawn_mower, () => runner.lawnMower);
		Frames(2);
		float target = runner.futureVz;
		Assert.False(SceneAssembler.GetInstance().GetLevelManagerScript().enabled);
		CollisionOptions car = RunToNext<CollisionOptions>(o => o.obstacleType == CollisionOptions.ObstacleType.Vehicle);
		// Coins taken on the way score their own 10 points each.
		int points = score.ScoreValue - 10 * score.Coins;
		float z = runner.transform.position.z;
		Until(() => !car.gameObject.activeSelf, Seconds(3f));

		Assert.True(runner.isAlive);
		Assert.True(runner.lawnMower);
		RunToLane(Middle);
		Frames(Seconds(2f));
		Assert.True(score.ScoreValue - 10 * score.Coins - points >= runner.transform.position.z - z + 50 - 2);
		Assert.Equal(target, runner.futureVz);

		RunUntil(() => !runner.lawnMower, Seconds(Duration));
		RunJumpingObstacles(Seconds(0.2f));

		Assert.True(SceneAssembler.GetInstance().GetLevelManagerScript().enabled);
		Assert.DoesNotContain("SpritePowerUpCounterTimer", Program.Show());
		RunJumpingObstacles(Seconds(3f));
		Assert.True(runner.futureVz > target);
	}

	// The net's trigger sends the coins of the next lane flying into the net while the runner keeps to his.
	[Fact]
	public void TheShrimpNetCatchesTheCoinsOfTheNextLaneUntilItRunsOut()
	{
		Start();

		Take(ItemsManager.ItemType.shrimp_net, () => ForrestCollisionFilter.wearShrimpNet);
		int before = score.Coins;
		float lane = runner.transform.position.x;
		Coin[] coins = UnityEngine.Object.FindObjectsOfType<Coin>().Where(c => c.transform.position.z > runner.transform.position.z
			&& c.transform.position.z < runner.transform.position.z + 15).ToArray();
		Assert.NotEmpty(coins);
		Assert.All(coins, c => Assert.NotEqual(lane, c.transform.position.x));
		Until(() => coins.All(c => !c.gameObject.activeSelf || c.GetComponent<MoveCoinToShrimpNet>().enabled), 10);
		Assert.Equal(lane, runner.transform.position.x);

		RunToLane(Middle);
		RunUntil(() => coins.All(c => !c.gameObject.activeSelf), Seconds(3f));
		Assert.True(score.Coins >= before + coins.Length, score.Coins + " coins");
		Assert.Equal(score.Coins.ToString(), Hud<UILabel>("Coin Counter").text);

		RunUntil(() => !ForrestCollisionFilter.wearShrimpNet, Seconds(Duration));
		Assert.Null(GameObject.Find("ShrimpNetTrigger"));
		int caught = score.Coins;
		Coin next = RunToNext<Coin>();
		RunUntil(() => !next.gameObject.activeSelf, Seconds(3f));
		Assert.True(score.Coins > caught);
	}

	// The new one runs its full time: the old one's planned end does not cut it short.
	[Fact]
	public void ANewPickUpEndsThePowerUpInUse()
	{
		Start();
		Take(ItemsManager.ItemType.x2_traveled_distance, () => runner.x2TravelDistance);

		Take(ItemsManager.ItemType.shrimp_net, () => ForrestCollisionFilter.wearShrimpNet);
		int frame = Time.frameCount;

		Assert.False(runner.x2TravelDistance);
		Assert.Equal("X1", Hud<UILabel>("Multiplier Counter").text);
		Assert.IsType<ShrimpNet>(SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive);
		RunToLane(Middle);
		RunJumpingObstacles(Seconds(Duration - 0.5f) - Time.frameCount + frame);
		Assert.True(ForrestCollisionFilter.wearShrimpNet);
		Assert.True(SceneAssembler.thereIsAPowerupActive);
		Assert.IsType<ShrimpNet>(SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive);
		Assert.Contains("sprite SpritePowerUpCounterTimer", Program.Show());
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

	// The video continue: offered on death while a video is ready, once per run.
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
		RunJumpingObstacles(30);

		Assert.True(runner.isAlive);
		Assert.True(Shown(GUIManager.GUIInterface.GUI_HUD));
		Assert.True(runner.transform.position.z > z + 5);
		Assert.Equal(0, save.GetCoin(GlobalPurchaseManager.COIN_PREMIUM));

		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
	}

}
