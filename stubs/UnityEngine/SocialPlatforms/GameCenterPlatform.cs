// Stand-in for the engine's Game Center platform: the local platform, plus the static leaderboard call the game makes.
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		// Shown on the active platform when it is a local one, else through Social.
		public static new void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
		{
			Local local = Social.Active as Local;
			if (local != null) local.ShowLeaderboardUI(leaderboardID, timeScope);
			else Social.ShowLeaderboardUI();
		}
	}
}
