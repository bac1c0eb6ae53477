/*
 * Implements SFSocialPlatform on Unity's Game Center social API through a lazily created shared
 * instance. InitSocialPlatforms must run first to authenticate. Every other call is skipped until
 * IsSigned is true. Achievement progress is mirrored in PlayerPrefs: a flag keyed by the
 * achievement name marks it done, and a "<name>Steps" counter holds partial steps.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterProgressManager : SFSocialPlatform {
	
	/// <summary>
	/// Created on first access to Instance and then reused for the rest of the run.
	/// </summary>
	private static GameCenterProgressManager instance;
	
	public static GameCenterProgressManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameCenterProgressManager();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The outcome arrives later in the callback. Success goes to PrintLog, which discards it;
	/// failure is logged as an error.
	/// </summary>
	public override void InitSocialPlatforms()
	{
		Social.localUser.Authenticate((bool success) =>
        {
            if(success)
            {
                PrintLog("Successfuly signed in GameCenter!");
            }
			else
			{
				Debug.LogError("Couldnt sign in GameCenter :( ");
			}
        });
	}
	
	/// <summary>
	/// The key selects the leaderboard, and the all-time scope shows scores from every period.
	/// </summary>
	public override void ShowLeaderBoard(string key)
	{
		if(IsSigned)
		{
			GameCenterPlatform.ShowLeaderboardUI(key, UnityEngine.SocialPlatforms.TimeScope.AllTime);
		}
	}
	public override void ShowAchievements()
	{
		if(IsSigned)
		{
			Social.ShowAchievementsUI();
		}
	}
	public override void SubmitScore(long score, string key)
	{
		if(IsSigned)
		{
			Social.ReportScore( score, key,
			                   (bool success) => {
				if(success)
				{
					PrintLog("Score submitted: "+key+" -> "+score);
				}
				else
				{
					Debug.LogError("Couldnt submit score to GameCenter :( ");
				}
			});
		}
	}
	/// <summary>
	/// The PlayerPrefs flag under name stays 0 until the server accepts 100 percent. After that,
	/// later calls send nothing.
	/// </summary>
	public override void UnlockAchievement(string key, string name)
	{
		if(IsSigned && PlayerPrefs.GetInt(name) == 0)
		{
			Social.ReportProgress(key, 100, (bool success) => {
				if(success)
				{
					PlayerPrefs.SetInt(name, 1);
				}
			});
		}
	}
	/// <summary>
	/// Skipped once the name flag is set, or while the stored steps already reach maxSteps.
	/// </summary>
	public override void IncrementAchievement( string key, int stepsToAdd, int maxSteps, string name )
	{
		if(IsSigned && PlayerPrefs.GetInt(name) == 0)
		{
			// Reads the "<name>Steps" count, which is 0 when nothing has been saved yet.
			int achievementSteps = GetCurrentAchievementSteps(name);
			if(achievementSteps < maxSteps)
			{
				// Converts the step total to a percent. For example, with 3 saved, 2 added and a
				// maximum of 10, this gives 5/10*100 = 50.
				float percentCompleted = (float)(stepsToAdd + achievementSteps) / maxSteps;
				percentCompleted *= 100;

				// The local counter changes only in this callback, so a failed report leaves the
				// saved steps as they were.
				Social.ReportProgress ( key, percentCompleted, (bool success) => {
					if(success)
					{
						achievementSteps += stepsToAdd;
						// Reaching the maximum clears the step counter and sets the unlock flag,
						// which blocks later increments.
						if(achievementSteps >= maxSteps)
						{
							// To avoid overwrite in the next achievements
							PlayerPrefs.DeleteKey(name + "Steps");
							// Unlock
							PlayerPrefs.SetInt(name, 1);
						}
						else
						{
							// For these two keys, the saved count is replaced with
							// SceneAssembler's multiplier value rather than the running sum.
							if(key == "CgkI_Jy4qYwDEAIQDQ" || key == "CgkI_Jy4qYwDEAIQDg")
 							{
 								//cada vez que aumente el multiplicador, se debe resetear el contador
 								SetAchievementSteps(name, SceneAssembler.GetInstance().GetMultiplierValue(true));
 							}
 							else
 							{
 								SetAchievementSteps(name, achievementSteps);
 							}
						}
					}
				});
			}
		}
	}
	
	public override bool IsSigned
	{
		get
		{
			return (Social.localUser != null && Social.localUser.authenticated);
		}
	}

	private void PrintLog(string log)
	{
	}
}
