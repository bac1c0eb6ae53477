/// <summary>
/// What PlayGamesManager opens once the sign-in it starts succeeds.
/// </summary>
public enum ShowNext
{
	NONE,
	LEADERBOARD,
	ACHIEVEMENTS
}
