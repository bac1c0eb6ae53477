/*
 * Abstract contract for the leaderboard and achievement backends, plus shared helpers. These keep
 * partial achievement steps in PlayerPrefs under the achievement name followed by "Steps".
 * Subclasses read and write that counter in IncrementAchievement.
 */
using UnityEngine;

public abstract class SFSocialPlatform {

	#region abstract functions
	public abstract void InitSocialPlatforms();
	public abstract void ShowLeaderBoard(string key);
	public abstract void ShowAchievements();
	public abstract void SubmitScore(long score, string key);
	public abstract void UnlockAchievement(string key, string name);
	public abstract void IncrementAchievement( string key, int stepsToAdd, int maxSteps, string name );
	public abstract bool IsSigned{get;}
	#endregion
	
	#region utilities functions
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so an achievement with no saved progress
	/// starts at 0 steps.
	/// </summary>
	public int GetCurrentAchievementSteps(string name)
	{
		return PlayerPrefs.GetInt( name + "Steps" );
	}
	
	public void SetAchievementSteps(string name, int steps)
	{
		PlayerPrefs.SetInt( name + "Steps", steps );
	}
	#endregion
}
