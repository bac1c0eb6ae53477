using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh program: an empty engine, a new persistent data folder, and the
// game's and stand-ins' static state as it was before anything ran.
public abstract class GameTest : IDisposable
{
	public const float FrameTime = Program.FrameTime;

	static readonly List<(FieldInfo field, object value)> initialStatics = Snapshot();
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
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
		var list = new List<(FieldInfo, object)>();
		foreach (Assembly assembly in new[] { typeof(Init).Assembly, typeof(UILabel).Assembly })
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition || type.Namespace == "UnityEngine") continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) list.Add((f, f.GetValue(null)));
			}
		return list;
	}

	// Frames as the host runs them (each with the renderer's visibility messages).
	protected static void Frames(int count)
	{
		Program.Frames(count);
	}

	protected static void Boot(int frames = 300)
	{
		EngineHost.LoadScene(Scenes.Splash);
		Frames(frames);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
