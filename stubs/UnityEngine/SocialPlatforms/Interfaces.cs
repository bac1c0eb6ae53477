// Stand-in for the engine's social platform interfaces (UnityEngine.SocialPlatforms), with the members the game and the platforms use.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Contracts that Social forwards to and Local implements, with every result coming back
	/// through a callback.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		long value { get; set; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		bool completed { get; }
	}

	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}
