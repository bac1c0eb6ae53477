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

	// A click on an active object of that name, which must be there.
	protected static void Click(string name)
	{
		Xunit.Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name);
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

	// Frames of the run as a player plays it: a swipe up when a solid obstacle is 5.5 to 8 m ahead in the lane.
	protected static void RunJumpingObstacles(int frames)
	{
		ForrestControl runner = SceneAssembler.GetInstance().GetForrestControlScript();
		for (int i = 0; i < frames; i++)
		{
			if (runner.isAlive && !runner.isJumping && ObstacleAhead(5.5f, 8f) != null)
			{
				Program.Swipe("up");
				i += 2;
			}
			else Frames(1);
		}
	}

	// Two bumps into the left edge lane within the 2.5 s window: the side crash.
	protected static void CrashIntoTheEdge()
	{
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
