// Stand-in for the Unity engine's Application and SystemInfo: scene requests, platform answers, data paths.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static int pendingLevel = -1;
		public static string OpenedURL;
		public static bool QuitRequested;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= EngineHost.SceneNames.Length) Debug.LogError("Scene " + index + " is not in the build");
			else pendingLevel = index;
		}
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(EngineHost.SceneNames, name)); }

		public static void OpenURL(string url) { OpenedURL = url; Debug.Log("OpenURL " + url); }
		public static void Quit() { QuitRequested = true; }

		/// <summary>
		/// Always Android here; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>
		/// From GAME_DATA_PATH, else a data folder in the working directory, created if missing;
		/// Unity gives a per-platform folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	// The system as the engine reports it on an Android device, the platform the stand-in answers.
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28,
		Russian = 30, Spanish = 34, Unknown = 42
	}
}
