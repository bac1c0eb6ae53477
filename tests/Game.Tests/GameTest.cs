using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh program: an empty engine, a new persistent data folder, and the
// game's and stand-ins' static state as it was before anything ran.
public abstract class GameTest : IDisposable
{
	public const float FrameTime = Program.FrameTime;

	// What the stand-ins' services keep (store accounts, posted data, scheduled notifications) outlives a restart, not a new machine.
	static readonly List<System.Collections.IList> serviceLists = new List<System.Collections.IList>();
	static readonly List<System.Collections.IDictionary> serviceMaps = new List<System.Collections.IDictionary>();
	static readonly List<(FieldInfo field, object value)> initialStatics = Snapshot();
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		serviceLists.ForEach(l => l.Clear());
		serviceMaps.ForEach(m => m.Clear());
		Restart();
	}

	// A new start of the program on the same persistent data.
	protected static void Restart()
	{
		EngineHost.Reset();
		foreach (var (field, value) in initialStatics) field.SetValue(null, value);
		Scenes.Install();
	}

	static List<(FieldInfo, object)> Snapshot()
	{
		// Downloads go through a proxy on this machine that is not there: no test reaches a network.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		var list = new List<(FieldInfo, object)>();
		foreach (Assembly assembly in new[] { typeof(Init).Assembly, typeof(UILabel).Assembly })
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition || type.Namespace == "UnityEngine") continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) list.Add((f, f.GetValue(null)));
					else if (f.IsInitOnly && assembly == typeof(UILabel).Assembly && f.GetValue(null) is System.Collections.IList l) serviceLists.Add(l);
					else if (f.IsInitOnly && assembly == typeof(UILabel).Assembly && f.GetValue(null) is System.Collections.IDictionary m) serviceMaps.Add(m);
			}
		return list;
	}

	// The frames the host runs in that many seconds.
	protected static int Seconds(float seconds) { return (int)Math.Ceiling(seconds / FrameTime); }

	// Frames as the host runs them (each with the renderer's visibility messages).
	protected static void Frames(int count)
	{
		Program.Frames(count);
	}

	// The menu is the current one and on screen.
	protected static bool Shown(GUIManager.GUIInterface menu)
	{
		return GUIManager.GetInstance().ActualMenu == menu && OnScreen(menu);
	}

	// The menu is on screen, the current one or over it.
	protected static bool OnScreen(GUIManager.GUIInterface menu)
	{
		return GUIManager.GetInstance().GetGenericUIRoot(menu).gameObject.activeInHierarchy;
	}

	protected static void Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) Frames(1);
		Xunit.Assert.True(done(), "not reached in " + maxFrames + " frames");
	}

	protected static void Boot(int frames = 300)
	{
		EngineHost.LoadScene(Scenes.Splash);
		Frames(frames);
	}

	// The same player's next start: the app quit, started again on the same data, to its first screen.
	protected static void StartAgain()
	{
		EngineHost.ApplicationQuit();
		Restart();
		Boot();
	}

	// A second start, as a player who has finished the tutorial (its end flag saved as the game saves it), to the main menu.
	protected static void StartPastTheTutorial()
	{
		Boot();
		PlayerPrefs.SetInt(Constants.HAS_ENDED_TUTORIAL_PREF, 0);
		EngineHost.ApplicationQuit();
		Restart();
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
	}

	// A run from the main menu's Play, as a player who has finished the tutorial (its end flag saved as the game
	// saves it); savedState changes the save before Play.
	protected static ForrestControl StartRun(Action<PlayerSaveGame> savedState = null)
	{
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_MAIN_MENU), 400);
		PlayerPrefs.SetInt(Constants.HAS_ENDED_TUTORIAL_PREF, 0);
		savedState?.Invoke(PlayerSaveGame.GetInstance());
		Click("Play");
		Until(() => Shown(GUIManager.GUIInterface.GUI_HUD), 100);
		return SceneAssembler.GetInstance().GetForrestControlScript();
	}

	// A click on the active object of that name or ROW/NAME path, which must be there.
	protected static void Click(string name)
	{
		Xunit.Assert.True(Program.Find(name) != null, "no active " + name);
		Program.Click(name);
	}

	// The nearest solid obstacle of the track in the runner's lane whose front is from 'from' to 'to' metres ahead, or null.
	protected static Collider ObstacleAhead(float from, float to)
	{
		Vector3 at = SceneAssembler.GetInstance().GetForrestTransform().position;
		return UnityEngine.Object.FindObjectsOfType<CollisionOptions>().Select(o => o.GetComponent<Collider>())
			.Where(c => c != null && !c.isTrigger && c.bounds.min.x < at.x && c.bounds.max.x > at.x && c.bounds.max.z > at.z
				&& c.bounds.min.z - at.z >= from && c.bounds.min.z - at.z <= to)
			.OrderBy(c => c.bounds.min.z).FirstOrDefault();
	}

	// Frames of the run as a player plays it: when a solid obstacle in the lane is 0.4 to 0.55 s ahead (5.5 to 8 m at the
	// start's speed), a swipe up over it, or a swipe down to roll under it when it stands above the rolling runner (none
	// while a glider or mower carries him).
	protected static void RunJumpingObstacles(int frames)
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		for (int i = 0; i < frames; i++)
		{
			float speed = Mathf.Max(runner.vZ, 14f);
			Collider obstacle = runner.isAlive && !runner.isJumping && !runner.isRolling && !runner.hangGlider && !runner.lawnMower
				? ObstacleAhead(0.4f * speed, 0.55f * speed) : null;
			if (obstacle != null)
			{
				Program.Swipe(obstacle.bounds.min.y > 1.2f ? "down" : "up");
				i += 2;
			}
			else Frames(1);
		}
	}

	// Frames of the run, past obstacles, until done.
	protected static void RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) RunJumpingObstacles(1);
		Xunit.Assert.True(done(), "not reached in " + maxFrames + " frames");
	}

	// The next piece T of the track ahead that which accepts (in any lane), played to as a player would: the run goes on,
	// past obstacles, until one is within 15 m or 0.8 s (time for two lane changes), then the runner changes to its lane.
	// The piece, once the runner is in its lane and it is still ahead.
	protected static T RunToNext<T>(Func<T, bool> which = null, int maxFrames = 2400) where T : Component
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		T target = null;
		for (int i = 0; i < maxFrames && runner.isAlive; i++)
		{
			Vector3 at = runner.transform.position;
			float reach = Mathf.Max(15f, 0.8f * runner.vZ);
			target = UnityEngine.Object.FindObjectsOfType<T>()
				.Where(c => c.transform.position.z > at.z + 1 && c.transform.position.z < at.z + reach && (which == null || which(c)))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			if (target != null && InLane(target.transform.position.x)) return target;
			if (target == null || !SwipeTowards(target.transform.position.x)) RunJumpingObstacles(1);
		}
		Xunit.Assert.True(target != null && runner.isAlive,
			"no " + typeof(T).Name + " reached in " + maxFrames + " frames; runner " + (runner.isAlive ? "at " : "dead at ") + runner.transform.position);
		return target;
	}

	// The runner changes to the lane at x, as a player would, running on meanwhile.
	protected static void RunToLane(float x)
	{
		for (int i = 0; i < 150 && !InLane(x); i++)
			if (!SwipeTowards(x)) RunJumpingObstacles(1);
		Xunit.Assert.True(InLane(x), "not in the lane at " + x);
	}

	static bool InLane(float x)
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		return !runner.isChangingTrack && Mathf.Abs(runner.transform.position.x - x) < 1f;
	}

	// A swipe one lane towards x, unless the runner is changing lanes or rolling or something solid stands in the way there
	// (from 2 m behind it to 8 m ahead).
	static bool SwipeTowards(float x)
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		Vector3 at = runner.transform.position;
		float next = at.x + (x > at.x ? 1 : -1) * ForrestControl.WIDTH_TRACK;
		if (runner.isChangingTrack || runner.isRolling || Mathf.Abs(x - at.x) < 1f
			|| UnityEngine.Object.FindObjectsOfType<CollisionOptions>().Select(o => o.GetComponent<Collider>()).Any(c => c != null && c.enabled && !c.isTrigger
				&& c.bounds.min.x < next && c.bounds.max.x > next && c.bounds.max.z > at.z - 2 && c.bounds.min.z < at.z + 8))
			return false;
		Program.Swipe(x > at.x ? "right" : "left");
		return true;
	}

	// Two bumps into the left edge lane within the 2.5 s window: the side crash (made where no power-up on the way over
	// would carry the runner through it).
	protected static void CrashIntoTheEdge()
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		for (int i = 0; i < 300 && runner.isAlive && UnityEngine.Object.FindObjectsOfType<ActivateItemPowerUp>().Any(p => p.GetComponent<Collider>().enabled
			&& p.transform.position.x < runner.transform.position.x && Mathf.Abs(p.transform.position.z - runner.transform.position.z - 12f) < 13f); i++)
			RunJumpingObstacles(1);
		for (int i = 0; i < 3; i++) { Program.Swipe("left"); Frames(15); }
	}

	// The log lines (stand-ins' and the game's) written while act runs.
	protected static string Logged(Action act)
	{
		TextWriter before = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(before); }
		return log.ToString();
	}

	// The screen shows texts: no label holds a raw localization key (lower_case_words or an UPPER_CASE name).
	protected static void NoRawKeyShown()
	{
		Xunit.Assert.DoesNotMatch(@"label [^\n]*: ([a-z0-9]+(_[a-z0-9]+)+|[A-Z]{3,}(_[A-Z]+)*)\n", Program.Show());
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
