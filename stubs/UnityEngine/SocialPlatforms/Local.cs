// Stand-in for the engine's local social platform: the player signs in; scores and achievement progress are kept and loaded back;
// each callback is answered on a later frame, as a platform answers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser : ILocalUser
	{
		public string id { get; set; } = "1000";
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Local.Answer(callback, true);
		}
	}

	public class Score : IScore
	{
		public long value { get; set; }
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, List<Score>> scores = new Dictionary<string, List<Score>>();
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		// How often the game asked to show the achievements and a leaderboard, as a real platform would have shown them.
		public int achievementsUIShown;
		public int leaderboardUIShown;

		public ILocalUser localUser { get { return user; } }

		// Reports from a player not signed in fail, as on a real platform.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				List<Score> list;
				if (!scores.TryGetValue(board, out list)) scores[board] = list = new List<Score>();
				list.Add(new Score { value = score });
			}
			Answer(callback, user.authenticated);
		}

		// Progress only goes up.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Achievement a;
				if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
			}
			Answer(callback, user.authenticated);
		}

		// Best first.
		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			List<Score> list;
			var result = scores.TryGetValue(leaderboardID, out list) ? list.ToArray() : new Score[0];
			Array.Sort(result, (a, b) => b.value.CompareTo(a.value));
			Answer(callback, (IScore[])result);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) { Answer(callback, (IAchievement[])new List<Achievement>(achievements.Values).ToArray()); }

		internal static void Answer<T>(Action<T> callback, T value)
		{
			if (callback != null) Scheduler.Answer(() => callback(value));
		}

		public void ShowAchievementsUI() { achievementsUIShown++; }
		public void ShowLeaderboardUI() { ShowLeaderboardUI(null, TimeScope.AllTime); }
		public void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { leaderboardUIShown++; }
	}
}
