/*
 * Checks two things against a booted game: that a scenery saved before quitting sets the fog at
 * the next boot, and that the first launch runs the tutorial track through to its end. The
 * tutorial tests start with StartTutorial, wait at each gesture step with AtStep (finger hint
 * shown, time scale near zero), answer with a swipe, and close Jenny's dialogs with JennySays,
 * which also checks that time runs at full speed again. Wrong swipes must lead to the tutorial
 * death screen and back to the HUD at the respawn point.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Zones: the saved scenery sets the scene's look at start. Tutorial: the first launch's
// tutorial run on its track module: its gesture steps, Jenny's dialogs, the tutorial death and its end.
public class ZoneAndTutorialTests : GameTest
{
	[Fact]
	public void TheSavedSceneryGivesTheStartItsFog()
	{
		Boot();
		// The first boot's fog is kept so the last assert proves the saved scenery changed it, not
		// just that it matches.
		Color alabama = RenderSettings.fogColor;
		PlayerSaveGame.GetInstance().SetActualScenery(ForrestSceneryManager.SCENERY_TEXAS);
		// Quitting and restarting before the second Boot means the fog can only come from the
		// saved scenery.
		EngineHost.ApplicationQuit();
		Restart();

		Boot();

		Assert.Equal(ForrestSceneryManager.SCENERY_TEXAS, PlayerSaveGame.GetInstance().GetActualScenery());
		Assert.Equal(new Color(0.74118f, 0.50196f, 0.50196f, 1f), RenderSettings.fogColor);
		Assert.NotEqual(alabama, RenderSettings.fogColor);
	}

	// The first launch's Play: the main menu offers only Play, and the run is the tutorial track.
	static ForrestControl StartTutorial()
	{
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
		// A hidden Zones button is how this helper tells it is on a first launch.
		Assert.False(MenuButton("Zones").activeInHierarchy);
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		return SceneAssembler.GetInstance().GetForrestControlScript();
	}

	static GameObject MenuButton(string name)
	{
		// Passing true to GetComponentsInChildren includes inactive objects, so hidden buttons are
		// found and can be asserted inactive; First throws if no child has the name.
		return GUIManager.GetInstance().GetGenericUIRoot(GUIManager.GUIInterface.GUI_MAIN_MENU).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	static GameObject Hud(string name)
	{
		return GUIManager.GetInstance().GetGenericUIRoot(GUIManager.GUIInterface.GUI_HUD).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	// A gesture step reached: the run slows down under the finger hint and Jenny's text for the step.
	static void AtStep(string textKey)
	{
		Until(() => Hud("FingerSwipe").activeInHierarchy && Time.timeScale <= 0.05f, 400);
		AssertText(textKey, Hud("Dialog Text").GetComponent<UILabel>().text);
	}

	static void AssertText(string key, string shown)
	{
		// The key must not come back as itself, so the next assert can't pass just because the
		// label shows the raw key.
		Assert.NotEqual(key, Localization.Get(key));
		Assert.Equal(Localization.Get(key), shown);
	}

	// Jenny's dialog stops the run until its NextButton.
	static void JennySays(string textKey)
	{
		// A time scale below 0.05 shows the dialog has paused the run; five frames after
		// NextButton, the dialog must be gone and the scale back at 1.
		Until(() => GUIManager.GetInstance().IsJennyEnable() && Time.timeScale < 0.05f, 200);
		AssertText(textKey, UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "LabelDesc").text);
		Click("NextButton");
		Frames(5);
		Assert.False(GUIManager.GetInstance().IsJennyEnable());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheFirstLaunchPlaysTheTutorialToItsEndAndTheNextRunIsTheRegularTrack()
	{
		ForrestControl runner = StartTutorial();
		// Every module placed at the start must be a tutorial module.
		Assert.All(UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>(), m => Assert.StartsWith("M_Tutorial", m.name));
		Assert.Equal(12f, SceneAssembler.GetInstance().GetLevelManagerScript().forrestInitialSpeed);
		Until(() => Hud("Dialog Text").GetComponent<UILabel>().text != "", 200);
		AssertText("jenny_tutorial_start", Hud("Dialog Text").GetComponent<UILabel>().text);

		foreach (var (swipe, key) in new[] { ("left", "swipe_left"), ("right", "swipe_right"), ("up", "swipe_up"), ("down", "swipe_down") })
		{
			AtStep(key);
			Program.Swipe(swipe);
			Frames(10);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Hud("FingerSwipe").activeInHierarchy);
		}
		JennySays("jenny_helmets_help");
		Until(() => Hud("Dialog Text").GetComponent<UILabel>().text == Localization.Get("jenny_helmets"), 100);
		Program.Tap();
		Program.Tap();
		// The pref reads 23 right after the two taps and 0 once the your_turn dialog is closed,
		// when the save also marks the tutorial complete.
		Assert.Equal(23, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));

		JennySays("your_turn");
		Assert.True(runner.isAlive);
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.HAS_ENDED_TUTORIAL_PREF));
		Assert.True(PlayerSaveGame.GetInstance().IsTutorialComplete());
		// The same run goes on, and the generator is expected to add regular modules ahead.
		Until(() => UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>().Any(m => !m.name.StartsWith("M_Tutorial")), 200);

		CrashIntoTheEdge();
		Assert.True(Shown(GUIManager.GUIInterface.GUI_CONTINUE));
		Click("GiveUp");
		Click("Menu");
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 100);
		// Each button must now be active; its name is the failure message.
		Assert.All(new[] { "Zones", "Settings", "Missions", "DailyChallenge", "SelectCharacter", "MysteryBox", "Helmets", "Leaderboard", "Shop" },
			b => Assert.True(MenuButton(b).activeInHierarchy, b));
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ForrestGeneratedModule>(), m => m.name.StartsWith("M_Tutorial"));
	}

	[Fact]
	public void AWrongMoveInTheTutorialShowsItsDeathScreenAndTheRunGoesOnFromTheRespawnPoint()
	{
		ForrestControl runner = StartTutorial();
		AtStep("swipe_left");

		// Swiping right at the left step is the wrong move, so the run must stay slowed until the
		// death screen shows.
		Program.Swipe("right");
		Frames(10);
		Assert.True(Time.timeScale <= 0.05f, "time scale " + Time.timeScale);
		Until(() => Shown(GUIManager.GUIInterface.GUI_TUTORIAL_DEATH), 300);
		// The respawn point is read while the death screen is up, before the HUD returns; the
		// runner must be back at its z to one decimal place and in lane x 4.5.
		Vector3 respawn = runner.respawnPoint.position;
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);

		Assert.True(runner.isAlive);
		Assert.Equal(respawn.z, runner.transform.position.z, 1);
		Assert.Equal(4.5f, runner.transform.position.x);
		AtStep("swipe_left");
		Program.Swipe("left");
		// Running 40 units past the respawn point alive, with the HUD still the current menu,
		// shows that the corrected swipe cleared the step.
		Until(() => runner.transform.position.z > respawn.z + 40, 200);
		Assert.True(runner.isAlive);
		Assert.Equal(GUIManager.GUIInterface.GUI_HUD, GUIManager.GetInstance().ActualMenu);
	}

	// The fence of the jump step knocks down a runner who rolls at it.
	[Fact]
	public void AWrongSwipeAtTheFenceGivesTheTutorialDeathAndItsRespawn()
	{
		ForrestControl runner = StartTutorial();
		// The left and right steps are answered correctly, so the run reaches the jump step.
		foreach (var (swipe, key) in new[] { ("left", "swipe_left"), ("right", "swipe_right") }) { AtStep(key); Program.Swipe(swipe); }
		AtStep("swipe_up");

		Program.Swipe("down");

		Until(() => Shown(GUIManager.GUIInterface.GUI_TUTORIAL_DEATH), 300);
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		Assert.True(runner.isAlive);
		// As in the left-step case, the runner comes back at the respawn point's z to one decimal
		// place.
		Assert.Equal(runner.respawnPoint.position.z, runner.transform.position.z, 1);
	}
}
