/*
 * Gives the SFSocialPlatform contract a do-nothing implementation with a lazily created shared
 * instance. Every score, achievement and UI call is accepted and ignored, so callers can run
 * without a real leaderboard service behind them.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class DummySocialManager : SFSocialPlatform {
	
	private static DummySocialManager instance;

	public static DummySocialManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new DummySocialManager();
			}
			return instance;
		}
	}
	
	public override void InitSocialPlatforms()
	{
	}
	
	public override void ShowLeaderBoard(string key)
	{
	}
	public override void ShowAchievements()
	{
	}
	public override void SubmitScore(long score, string key)
	{
	}
	public override void UnlockAchievement(string key, string name)
	{
	}
	public override void IncrementAchievement( string key, int stepsToAdd, int maxSteps, string name )
	{
	}

	public override bool IsSigned
	{
		get
		{
			// Only this member does real work: it reports whether Unity's Social local user exists
			// and is authenticated.
			return (Social.localUser != null && Social.localUser.authenticated);
		}
	}
}
