using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The regular track's pieces: barriers to jump over or roll under, the daily challenge's
// letters, the mystery box, the chocolate and the scenery's transitions, as the generators place them from the start.
public class TrackTests : GameTest
{
	ForrestControl runner;

	void Start()
	{
		runner = StartRun();
	}

	// The next solid Fence-type obstacle whose bottom is above (roll under) or on (jump over) the road.
	CollisionOptions NextBarrier(bool high)
	{
		return RunToNext<CollisionOptions>(o => o.obstacleType == CollisionOptions.ObstacleType.Fence
			&& (o.GetComponent<Collider>().bounds.min.y > 1f) == high);
	}

	// Runs on past the obstacle, noting each frame the runner is level with it.
	void RunPast(CollisionOptions obstacle, Action whileLevel)
	{
		Bounds box = obstacle.GetComponent<Collider>().bounds;
		RunUntil(() =>
		{
			float z = runner.transform.position.z;
			if (z > box.min.z - 0.5f && z < box.max.z + 0.5f) whileLevel();
			return z > box.max.z + 1f || !runner.isAlive;
		}, Seconds(3f));
	}

	[Fact]
	public void ALowFenceIsClearedByAJump()
	{
		Start();
		CollisionOptions fence = NextBarrier(false);
		float lowest = float.MaxValue;

		RunPast(fence, () => lowest = Math.Min(lowest, runner.transform.position.y));

		Assert.True(runner.isAlive);
		Assert.True(lowest >= fence.GetComponent<Collider>().bounds.max.y - 0.01f, "over the fence at " + lowest);
	}

	[Fact]
	public void AHighBarrierIsPassedUnderByARoll()
	{
		Start();
		CollisionOptions barrier = NextBarrier(true);
		bool rolled = true;

		RunPast(barrier, () => rolled &= runner.isRolling);

		Assert.True(runner.isAlive);
		Assert.True(rolled);
	}

	// Run into standing up, a barrier kills as a fence does: its death, the obstacle's animation, the continue offer.
	[Fact]
	public void AHighBarrierRunIntoKills()
	{
		Start();
		CollisionOptions barrier = NextBarrier(true);

		Until(() => !runner.isAlive, Seconds(3f));

		Assert.InRange(runner.transform.position.z, barrier.GetComponent<Collider>().bounds.min.z - 1f, barrier.GetComponent<Collider>().bounds.min.z);
		Assert.Equal(-12, SceneAssembler.GetInstance().GetForrestAnimator().GetInteger("animationState"));
		Animation fall = barrier.GetComponent<Animation>();
		Assert.True(fall[fall.clip.name].enabled);
		Until(() => Shown(GUIManager.GUIInterface.GUI_CONTINUE), 100);
	}

	// The track's letter shows the daily challenge's next letter; run into, it is taken into the challenge, kept at the next
	// start.
	[Fact]
	public void ALetterRunIntoIsTakenIntoTheDailyChallenge()
	{
		Start();
		NewDailyChallengeManager challenge = NewDailyChallengeManager.Instance;
		char next = challenge.GetNextLetter();
		int taken = challenge.GetActualLetterIndex();

		DailyChallengeLetter3D letter = RunToNext<DailyChallengeLetter3D>();
		Until(() => letter.meshFilterToUpdate.mesh != null, 5);
		Assert.Equal("letter_" + next, letter.meshFilterToUpdate.mesh.name);
		RunUntil(() => challenge.GetActualLetterIndex() > taken, Seconds(3f));

		Assert.Equal(taken + 1, challenge.GetActualLetterIndex());
		Assert.Equal(challenge.GetActualWord()[taken + 1].ToString(), "" + challenge.GetNextLetter());
		Assert.Contains("sprite Letter" + (taken + 1) + ": UI_DailyChallenge_Letters_ON", Program.Show());
		Assert.False(letter.gameObject.activeInHierarchy);
		Program.Quit();
		Restart();
		Boot();
		Assert.Equal(taken + 1, NewDailyChallengeManager.Instance.GetActualLetterIndex());
	}

	[Fact]
	public void AMysteryBoxTakenOnTheTrackIsOpenedAtTheGameOver()
	{
		Start();
		PickUpAMisteryBox box = RunToNext<PickUpAMisteryBox>();

		RunUntil(() => !box.GetComponent<Collider>().enabled, Seconds(3f));
		Assert.Equal(1, Shop.Amount(GlobalItemManager.DB_ID_MISTERY_BOX));
		RunToLane(4.5f);
		CrashIntoTheEdge();
		Click("GiveUp");

		Assert.True(Shown(GUIManager.GUIInterface.GUI_MYSTERY_BOX));
		Assert.Equal(0, Shop.Amount(GlobalItemManager.DB_ID_MISTERY_BOX));
	}

	// A chocolate gives a bonbon, then none is offered until its timer (8 hours without a config) runs out.
	[Fact]
	public void AChocolateGivesABonbonAndIsNotOfferedAgainSoon()
	{
		Start();
		int bonbons = PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_PREMIUM);
		PickUpAChocolate chocolate = RunToNext<PickUpAChocolate>();

		RunUntil(() => !chocolate.GetComponent<Collider>().enabled, Seconds(3f));

		Assert.Equal(bonbons + 1, PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_PREMIUM));
		Assert.Equal(1, SceneAssembler.GetInstance().GetScoreScript().Bonbons);
		float z = runner.transform.position.z;
		ForrestSetFilter next = null;
		RunUntil(() => (next = UnityEngine.Object.FindObjectsOfType<ForrestSetFilter>().FirstOrDefault(f => f.filter && f.transform.position.z > z + 30
			&& f.mustBe.Any(s => s.GetComponent<PickUpAChocolate>() != null) && f.instantiated != null)) != null, Seconds(60f));
		Assert.False(next.instantiated.gameObject.activeSelf);
	}

	// After the scenery's time (a minute without a config) the track leaves Alabama, the first scenery, through its
	// transition module into Route 66 and its fog; the transition's trigger recommends the next zone to the game-over offer.
	[Fact]
	public void AfterAMinuteTheTrackGoesThroughAlabamasTransitionModuleIntoRoute66()
	{
		Start();
		ForrestGeneratedModule transition = null;

		string log = Logged(() =>
		{
			RunUntil(() => (transition = UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>()
				.FirstOrDefault(m => m.sceneries.Contains(ForrestSceneryManager.SCENERY_ALABAMA_TRANSITION))) != null, Seconds(80f));
			RunUntil(() => runner.transform.position.z > transition.transform.position.z + transition.DepthDistance, Seconds(5f));
		});

		Assert.DoesNotContain("result null", log);
		Assert.True(runner.isAlive);
		Assert.Equal(ForrestSceneryManager.SCENERY_TEXAS, ForrestSceneryManager.GetInstance().GetActualScenery(false));
		Assert.Equal(new Color(0.74118f, 0.50196f, 0.50196f, 1f), RenderSettings.fogColor);
		Assert.Equal(133, GlobalPurchaseManager.Instance.recommendedOfferPurchasable.GetFK());
	}
}
