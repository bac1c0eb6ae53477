// Part of the Unity engine stand-in: the host's entry, which runs frames and switches scenes.
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string[] SceneNames = new string[0];
		public static Action<int> CreateSceneObjects;

		public static void Step(float deltaSeconds)
		{
			Time.Advance(deltaSeconds);
			Lifecycle.FlushPending();
			// The frame's scripts are those enabled at its start: one enabled during the frame waits for the next.
			MonoBehaviour[] scripts = Array.FindAll(Lifecycle.Scripts(), mb => mb.onEnabled);
			foreach (MonoBehaviour mb in scripts)
				if (mb.onEnabled && !mb.started && !mb.destroyed) Lifecycle.Start(mb);
			Run(scripts, "Update");
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			Run(scripts, "LateUpdate");
			// Once per frame, after LateUpdate; Unity runs FixedUpdate zero or more times per
			// frame on a fixed timestep, before Update.
			Run(scripts, "FixedUpdate");
			Physics.Step();
			Lifecycle.DestroyDue();
			Input.EndFrame();
			if (Application.pendingLevel >= 0) LoadScene(Application.pendingLevel);
		}

		static void Run(MonoBehaviour[] scripts, string message)
		{
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.onEnabled || mb.destroyed || !Messages.Has(mb, message)) continue;
				if (!mb.started) Lifecycle.Start(mb);
				if (mb.onEnabled && !mb.destroyed) Messages.Call(mb, message);
			}
		}

		public static void LoadScene(int index)
		{
			Application.pendingLevel = -1;
			Lifecycle.DestroyDue();
			Lifecycle.Clear(false);
			Application.loadedLevel = index;
			Application.loadedLevelName = index >= 0 && index < SceneNames.Length ? SceneNames[index] : "";
			Lifecycle.deferring++;
			try { CreateSceneObjects?.Invoke(index); }
			finally { Lifecycle.deferring--; }
			Lifecycle.FlushPending();
		}

		public static void ApplicationPause(bool paused) { SendAll("OnApplicationPause", paused); }

		public static void ApplicationQuit()
		{
			SendAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void SendAll(string message, object value)
		{
			foreach (GameObject go in Lifecycle.SceneObjects()) Messages.Send(go, message, value);
		}

		public static void Reset()
		{
			Lifecycle.Clear(true);
			Scheduler.Clear();
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.pendingLevel = -1;
			Application.QuitRequested = false;
			Application.OpenedURL = null;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Forget();
		}
	}
}
