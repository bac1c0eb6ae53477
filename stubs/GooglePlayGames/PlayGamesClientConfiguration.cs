// Stand-in for the Google Play Games plugin's client configuration: the default one is all the game uses.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
	}
}
