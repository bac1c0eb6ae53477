// Stand-in for the Google Play Games plugin's PlayGamesPlatform: a Social platform that keeps scores and achievements in the engine's own one.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		// The platform Social had before this one; it holds the player, scores and achievements.
		readonly ISocialPlatform store;
		readonly PlayGamesUser user;

		PlayGamesPlatform()
		{
			store = Social.Active;
			user = new PlayGamesUser(store.localUser);
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Log("initialized");
			if (instance == null) instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.authenticated = false;
			Log("signed out");
		}

		// The totals live in the Play Games console, not here: a signed-in player's steps are taken.
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Local.Answer(callback, user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) store.ReportScore(score, board, callback);
			else Local.Answer(callback, false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) store.ReportProgress(achievementID, progress, callback);
			else Local.Answer(callback, false);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { store.LoadScores(leaderboardID, callback); }
		public void LoadAchievements(Action<IAchievement[]> callback) { store.LoadAchievements(callback); }
		public void ShowAchievementsUI() { store.ShowAchievementsUI(); }
		public void ShowLeaderboardUI() { store.ShowLeaderboardUI(); }

		static void Log(string message)
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform " + message);
		}

		// Signs in through the store's player, so both agree on who is playing.
		class PlayGamesUser : ILocalUser
		{
			readonly ILocalUser player;

			public PlayGamesUser(ILocalUser player) { this.player = player; }

			public string id { get { return player.id; } }
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				player.Authenticate(ok =>
				{
					authenticated = ok;
					Log(ok ? "signed in as " + id : "sign-in failed");
					if (callback != null) callback(ok);
				});
			}
		}
	}
}
