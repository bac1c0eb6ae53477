using System;
using UnityEngine;
using Xunit;

// Zones (JOBS.md 13): the saved scenery sets the scene's look at start. Tutorial (JOBS.md 14): the first launch's
// tutorial run, its gesture steps and its end trigger (triggers sent as the physics would).
public class ZoneAndTutorialTests : GameTest
{
	[Fact]
	public void TheSavedSceneryGivesTheStartItsFog()
	{
		Boot();
		Color alabama = RenderSettings.fogColor;
		PlayerSaveGame.GetInstance().SetActualScenery(ForrestSceneryManager.SCENERY_TEXAS);
		EngineHost.ApplicationQuit();
		Restart();

		Boot();

		Assert.Equal(ForrestSceneryManager.SCENERY_TEXAS, PlayerSaveGame.GetInstance().GetActualScenery());
		Assert.Equal(new Color(0.74118f, 0.50196f, 0.50196f, 1f), RenderSettings.fogColor);
		Assert.NotEqual(alabama, RenderSettings.fogColor);
	}

	// The first launch's Play starts the tutorial track.
	static ForrestControl StartTutorial()
	{
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
		Program.Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Frames(30);
		return SceneAssembler.GetInstance().GetForrestControlScript();
	}

	static T Trigger<T>(ForrestControl runner) where T : Component
	{
		var trigger = new GameObject(typeof(T).Name);
		trigger.transform.position = runner.transform.position + new Vector3(0f, 0f, 2f);
		trigger.AddComponent<BoxCollider>();
		return trigger.AddComponent<T>();
	}

	[Fact]
	public void AGestureStepSlowsTheRunUntilTheRightSwipe()
	{
		ForrestControl runner = StartTutorial();
		ShowGestureIndicator step = Trigger<ShowGestureIndicator>(runner);
		step.gesture = FingerManager.Gesture.SWIPE_RIGHT;
		Frames(1);

		step.gameObject.SendMessage("OnTriggerEnter", runner.GetComponent<CharacterController>());
		Frames(30);
		Assert.True(Time.timeScale < 0.5f, "time scale " + Time.timeScale);

		Program.Swipe("left");
		Frames(10);
		Assert.True(Time.timeScale < 0.5f, "time scale " + Time.timeScale);

		Program.Swipe("right");
		Frames(60);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheTutorialEndTriggerSavesTheEndFlagAndSetsTheRunSpeed()
	{
		ForrestControl runner = StartTutorial();
		Assert.Equal(23, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));
		EndTutorial end = Trigger<EndTutorial>(runner);
		Frames(1);

		end.gameObject.SendMessage("OnTriggerEnter", runner.GetComponent<CharacterController>());

		Assert.Equal(0, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));
		Assert.Equal(14f, SceneAssembler.GetInstance().GetLevelManagerScript().forrestInitialSpeed);
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));
	}
}
