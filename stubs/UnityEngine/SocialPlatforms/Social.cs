// Stand-in for the engine's Social API: hands every call on to the active platform (a local one unless another is set).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		// Setting null brings back a fresh local platform.
		public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
