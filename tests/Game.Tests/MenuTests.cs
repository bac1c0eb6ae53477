/*
 * Checks the pause screen, the back key, quitting, the Google Play buttons in the settings, and
 * the start's language and version rules. Each test boots or starts a run through the base class,
 * gives input with Program.Click, Key and Swipe, and moves time on with Frames. Logged wraps an
 * action and returns what was logged during it, so each analytics event asserted belongs to that
 * action. Tests that need saved state set it, Commit it and call Restart before booting, so the
 * boot starts from what was written.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Pause, resume, back key and quit, settings, and the start's rules that BootTests leaves out.
public class MenuTests : GameTest
{
	static GUIManager Gui { get { return GUIManager.GetInstance(); } }

	// A run under way: the HUD shown a second.
	static ForrestControl RunUnderWay()
	{
		ForrestControl runner = StartRun();
		Frames(30);
		return runner;
	}

	// Time stands still behind the pause screen, so the score and the runner wait for Resume.
	[Fact]
	public void LeavingTheAppInARunShowsThePauseScreenAndResumeRunsOn()
	{
		ForrestControl runner = RunUnderWay();
		Score score = SceneAssembler.GetInstance().GetScoreScript();

		string log = Logged(() => { EngineHost.ApplicationPause(true); Frames(1); });
		// Lane, score and z are taken after the pause and compared after a swipe and 300 frames;
		// any change would mean time or input ran on behind the pause screen.
		int lane = runner.ActualLane;
		int points = score.ScoreValue;
		float z = runner.transform.position.z;
		Program.Swipe("right");
		Frames(300);

		Assert.Equal(points, score.ScoreValue);
		Assert.Equal(z, runner.transform.position.z);

		Assert.Equal(GUIManager.GUIInterface.GUI_PAUSE, Gui.ActualMenu);
		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_PAUSE));
		Assert.True(SceneAssembler.pause);
		Assert.Equal(lane, runner.ActualLane);
		Assert.Contains("GameAnalytics design: pause_enter", log);

		// The app is resumed before the logged click, so the log holds only what the Resume click
		// writes.
		EngineHost.ApplicationPause(false);
		log = Logged(() => Program.Click("Resume"));
		Program.Swipe("right");
		Frames(10);

		Assert.Equal(GUIManager.GUIInterface.GUI_HUD, Gui.ActualMenu);
		Assert.False(SceneAssembler.pause);
		Assert.Equal(lane + 1, runner.ActualLane);
		Assert.True(score.ScoreValue > points);
		Assert.Contains("GameAnalytics design: pause_exit", log);
	}

	[Fact]
	public void BackKeyOnTheMainMenuAsksBeforeQuittingAndQuitEndsTheGame()
	{
		Boot();

		string log = Logged(() => Program.Key("Escape"));

		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_QUIT_WARNING));
		Assert.False(OnScreen(GUIManager.GUIInterface.GUI_MAIN_MENU));
		Assert.Contains("GameAnalytics design: navigation:GUI_QUIT_WARNING", log);
		// Checked before the click, so the quit flag is known to come from Quit and not from the
		// back key.
		Assert.False(Application.QuitRequested);

		Program.Click("Quit");

		Assert.True(Application.QuitRequested);
	}

	// The warning is shown over the main menu without becoming the current menu; back closes it.
	[Fact]
	public void BackKeyOnTheQuitWarningReturnsToTheMainMenu()
	{
		Boot();
		Program.Key("Escape");

		Program.Key("Escape");

		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, Gui.ActualMenu);
		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_MAIN_MENU));
		Assert.False(OnScreen(GUIManager.GUIInterface.GUI_QUIT_WARNING));
		Assert.False(Application.QuitRequested);
		// A third Escape opens the warning again, so closing it left the back key working.
		Program.Key("Escape");
		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_QUIT_WARNING));
	}

	[Fact]
	public void BackKeyInARunPausesAndOnThePauseScreenResumes()
	{
		RunUnderWay();

		Program.Key("Escape");

		Assert.Equal(GUIManager.GUIInterface.GUI_PAUSE, Gui.ActualMenu);
		Assert.True(SceneAssembler.pause);

		Program.Key("Escape");

		Assert.Equal(GUIManager.GUIInterface.GUI_HUD, Gui.ActualMenu);
		Assert.False(SceneAssembler.pause);
	}

	// Only the HUD pauses: leaving the app on a menu keeps that menu.
	[Fact]
	public void LeavingTheAppOnTheMainMenuDoesNotPause()
	{
		Boot();

		EngineHost.ApplicationPause(true);
		// One frame gives the game's pause handling the chance to run before the checks.
		Frames(1);

		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, Gui.ActualMenu);
		Assert.False(OnScreen(GUIManager.GUIInterface.GUI_PAUSE));
		Assert.False(SceneAssembler.pause);
	}

	// Leaving the app, and closing it (paused, then quit, as a phone closes it), are tracked.
	[Fact]
	public void LeavingAndClosingTheAppAreTracked()
	{
		Boot();

		// The app comes back before the quit, so only the quit's own events are in closed.
		string left = Logged(() => EngineHost.ApplicationPause(true));
		EngineHost.ApplicationPause(false);
		string closed = Logged(Program.Quit);

		Assert.Contains("GameAnalytics design: go_background:GUI_MAIN_MENU", left);
		Assert.Contains("GameAnalytics design: exit_game:app_killed", closed);
	}

	[Fact]
	public void SavedSoundPreferenceIsAppliedAtStartAndOnResume()
	{
		PlayerSaveGame.GetInstance().SetPreferenceSound(false);
		PlayerSaveGame.GetInstance().Commit();
		// Restart after Commit makes the boot start from the saved sound preference, which is off.
		Restart();

		Boot();

		Assert.True(AudioListener.pause);

		// Set without Commit, so the pause and resume alone must pick up the new value and unpause
		// the audio.
		PlayerSaveGame.GetInstance().SetPreferenceSound(true);
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);

		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void GooglePlayButtonInTheSettingsSignsInAndOut()
	{
		StartPastTheTutorial();
		Click("Settings");
		// Found after the settings open, since GameObject.Find sees active objects only; the same
		// label is then read after both clicks.
		UILabel state = GameObject.Find("GooglePlayLabel").GetComponent<UILabel>();

		string log = Logged(() => Program.Click("GooglePlay"));
		Frames(1);

		Assert.True(PlayGamesManager.Instance.IsSigned);
		Assert.Equal(Localization.Get("settings_google_connected"), state.text);
		Assert.Contains("GameAnalytics design: Social:Google Games:Sign In", log);

		log = Logged(() => Program.Click("GooglePlay"));

		Assert.False(PlayGamesManager.Instance.IsSigned);
		Assert.Equal(Localization.Get("settings_google_login"), state.text);
		Assert.Contains("GameAnalytics design: Social:Google Games:Sign Out", log);
	}

	// The leaderboard needs a signed-in player: the button signs in first.
	[Fact]
	public void LeaderboardButtonSignsInASignedOutPlayer()
	{
		StartPastTheTutorial();
		Click("Settings");
		Assert.False(PlayGamesManager.Instance.IsSigned);

		Program.Click("GoogleLeaderboard");

		Assert.True(PlayGamesManager.Instance.IsSigned);
	}

	// The start's rules
	[Fact]
	public void FirstRunTakesTheSystemLanguageAndLaterRunsKeepTheChoice()
	{
		// systemLanguage is static and shared, so the finally block puts it back to English for
		// the tests that follow.
		try
		{
			Application.systemLanguage = SystemLanguage.Spanish;
			EngineHost.LoadScene(Scenes.Splash);
			Frames(1);

			Assert.Equal("Spanish", Localization.language);

			// Quit then Restart stand for closing and reopening the app; the French system
			// language set afterwards must not replace the saved Spanish.
			EngineHost.ApplicationQuit();
			Restart();
			Application.systemLanguage = SystemLanguage.French;
			EngineHost.LoadScene(Scenes.Splash);
			Frames(1);

			Assert.Equal("Spanish", Localization.language);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void NewVersionDialogIsShownOnceAfterAnUpdate()
	{
		string current = new TrackedBundleVersion().current.version;
		// A saved version that differs from the current one makes the boot treat this start as an
		// update.
		PlayerSaveGame.GetInstance().SetVersion("0.0.1");
		PlayerSaveGame.GetInstance().Commit();
		Restart();

		Boot();

		Assert.Equal(GUIManager.GUIInterface.GUI_NEW_VERSION, Gui.ActualMenu);
		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_NEW_VERSION));
		Assert.Contains("label Description: " + Localization.Get("new_version_desc"), Program.Show());
		Assert.Equal(current, PlayerSaveGame.GetInstance().GetVersion());

		Program.Click("Close");

		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_MAIN_MENU));

		// The first boot saved the current version, so this start keeps the main menu and leaves
		// the dialog's root inactive.
		StartAgain();

		Assert.Equal(GUIManager.GUIInterface.GUI_MAIN_MENU, Gui.ActualMenu);
		Assert.False(Gui.GetGenericUIRoot(GUIManager.GUIInterface.GUI_NEW_VERSION).gameObject.activeSelf);
	}
}
