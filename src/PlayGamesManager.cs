/*
 * Implements SFSocialPlatform on the Google Play Games plugin, which Activate installs as Unity's
 * Social backend. It also handles sign-in, sign-out, a one-time coin reward and a save-to-disk
 * hook. InitSocialPlatforms must run before anything else; until then isInit is false, SignIn and
 * SignOut return at once, and IsSigned stays false. A PlayerPrefs flag remembers a successful
 * login so later launches sign in automatically. Show calls made while signed out start a sign-in
 * and open the requested screen once it succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayGamesManager : SFSocialPlatform 
{
	#region variables
	/// <summary>
	/// Set to 1 after each successful sign-in and deleted on sign-out. InitSocialPlatforms signs in
	/// automatically only when it is above 0.
	/// </summary>
	private const string PREF_ENABLE_AUTO_LOGIN = "EnableAutoLogin";


	private const string DEFAULT_AUTO_SAVE = "DefaultAutoSave";
 
	/// <summary>
	/// Coins granted once per device on the first successful sign-in. GPG_PRIZE_PREF_KEY records
	/// that the reward was paid.
	/// </summary>
	private const int GPG_PRIZE_AMOUNT = 5000;
	private const string GPG_PRIZE_PREF_KEY = "gpg_rewarded";
	
	private bool isInit;

	/// <summary>
	/// True from the start of SignIn until its authentication callback returns, whether it succeeds
	/// or fails.
	/// </summary>
	public bool WaitingForDeepLinking;
	
	#endregion
	
	#region singleton
	private static PlayGamesManager instance;
	
	public static PlayGamesManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new PlayGamesManager();
			}
			return instance;
		}
	}
	#endregion
	
	#region class functions
	/// <summary>
	/// Configures and activates the plugin, then may start an automatic sign-in. Nothing else in
	/// this class works before this runs.
	/// </summary>
	public override void InitSocialPlatforms()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
		PlayGamesPlatform.InitializeInstance(PlayGamesClientConfiguration.DefaultConfiguration);
        // After this call, Social.localUser, ReportScore and the UI calls go through Google Play
        // Games.
        PlayGamesPlatform.Activate();
		WaitingForDeepLinking = false;

		isInit = true;
		
		// HasKey and GetInt together mean a missing key counts as "no auto-login".
		if(PlayerPrefs.HasKey(PREF_ENABLE_AUTO_LOGIN) && PlayerPrefs.GetInt(PREF_ENABLE_AUTO_LOGIN) > 0)
		{
			SignIn();
		}
	}
	
	/// <summary>
	/// showNext picks which screen opens after a successful sign-in. With NONE, no screen is
	/// opened.
	/// </summary>
	public void SignIn(ShowNext showNext =  ShowNext.NONE)
	{
		if(!isInit)
		{
			return;
		}
		PrintLog("Google Play Games WaitinfForDeepLinking == true");
		// Set before Authenticate so other code can tell that a sign-in is still waiting on its
		// callback.
		WaitingForDeepLinking = true;

		Social.localUser.Authenticate((bool success) =>
		{
			if(success)
			{
				PrintLog("Successfuly signed in Google Play Games!");
				// The reward flag defaults to 0, so a fresh install gets 5000 coins once. The coin
				// gain is tracked with the amount in extra.x.
				if( PlayerPrefs.GetInt ( GPG_PRIZE_PREF_KEY, 0) == 0 )
				{
					SceneAssembler.GetInstance().AddCoin ( 0, GPG_PRIZE_AMOUNT );
					
					Vector3 extra = new Vector3 ();
					extra.x =  GPG_PRIZE_AMOUNT;
					
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.GoogleGamesLogin,null,extra);
					
					PlayerPrefs.SetInt( GPG_PRIZE_PREF_KEY, 1);
				}
				if(showNext == ShowNext.LEADERBOARD)
				{
					ShowLeaderBoard();
				}
				else if(showNext == ShowNext.ACHIEVEMENTS)
				{
					ShowAchievements();
				}
				
				// The auto-login flag is still 0 only on a first login or the first login after
				// SignOut. Only then are the login analytics events sent.
				if(PlayerPrefs.GetInt(PREF_ENABLE_AUTO_LOGIN, 0) == 0)
				{
                    AnalyticsManager.GetInstance().TrackEvent("Google Play Games Login", AnalyticsManager.GetInstance().ParamsFactory.LoginPlayGames(), false);
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGoogleGamesSignIn();
				}
				// Setting the flag here makes every later InitSocialPlatforms call sign in
				// automatically.
				PlayerPrefs.SetInt(PREF_ENABLE_AUTO_LOGIN, 1);
				
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackChangeSettings("GooglePlayLogIn");
			}
			else
			{
				Debug.LogError("Couldnt sign in Google Play Games :( ");
				
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackChangeSettings("GooglePlayLogOut");
			}
			// Reset in both branches so the waiting state never outlives the authentication
			// attempt.
			PrintLog("Google Play Games WaitinfForDeepLinking == false");
			WaitingForDeepLinking = false;
		});
	}
	
	/// <summary>
	/// Signing out does nothing unless the user is signed in.
	/// </summary>
	public void SignOut()
	{
		if(!isInit)
		{
			return;
		}
		if(IsSigned)
		{	
			PlayGamesPlatform.Instance.SignOut();
			// Deleting the key turns off auto-login and makes the next successful sign-in count as
			// a first login for analytics.
			PlayerPrefs.DeleteKey(PREF_ENABLE_AUTO_LOGIN);
            AnalyticsManager.GetInstance().TrackEvent("Google Play Games Logout", AnalyticsManager.GetInstance().ParamsFactory.LogoutPlayGames(), false);
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGoogleGamesSignOut();
		}
	}
	
	/// <summary>
	/// When signed out, this signs in first and then shows the leaderboard from the callback,
	/// through showNext.
	/// </summary>
	public void ShowLeaderBoard()
	{
		if(!IsSigned)
		{
			SignIn(ShowNext.LEADERBOARD);
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}
	/// <summary>
	/// The key is ignored, so this always opens the general leaderboard UI.
	/// </summary>
	public override void ShowLeaderBoard( string key)
	{
		ShowLeaderBoard();
	}
	
	public override void ShowAchievements()
	{
		if(!IsSigned)
		{
			SignIn(ShowNext.ACHIEVEMENTS);
		}
		else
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
				PrintLog("Score submitted: "+key+" -> "+score);
			});
		}
	}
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
	/// The "&lt;name&gt;Steps" counter is a local copy of the steps. The server counts the steps
	/// passed to IncrementAchievement, not a percentage.
	/// </summary>
	public override void IncrementAchievement( string key, int stepsToAdd, int maxSteps, string name )
	{
		if(IsSigned && PlayerPrefs.GetInt(name) == 0)
		{
			int achievementSteps = GetCurrentAchievementSteps(name);
			if(achievementSteps < maxSteps)
			{
				// The callback updates the local counter only on success. For example, 8 saved
				// plus 2 added with a maximum of 10 deletes the counter and sets the unlock flag.
				PlayGamesPlatform.Instance.IncrementAchievement ( key, stepsToAdd, (bool success) => {
					if(success)
					{
						achievementSteps += stepsToAdd;
						if(achievementSteps >= maxSteps)
						{
							// To avoid overwrite in the next achievements
							PlayerPrefs.DeleteKey(name + "Steps");
							// Unlock
							PlayerPrefs.SetInt(name, 1);
						}
						else
						{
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
			// isInit is checked first so the answer is false before InitSocialPlatforms has run.
			return (isInit && Social.localUser != null && Social.localUser.authenticated);
		}
	}
	#endregion
	
	public void CheckCloud()
	{
	}
	
	/// <summary>
	/// Commits the player save game locally, then passes the default save name to SaveToCloud.
	/// </summary>
	public void AutoSave()
	{
		SaveToDisk();
		SaveToCloud(DEFAULT_AUTO_SAVE);
	}
	
	public void LoadFromDisk()
	{
	}
	
	public void SaveToDisk()
	{
		//guardar el save game en disco
		PlayerSaveGame.GetInstance().Commit();
	}
	
	public void LoadFromCloud(string filename)
	{
	}
	
	public void SaveToCloud(string filename)
	{
	}
	
	private void PrintLog(string log)
	{
		Debug.Log (log);
	}
}
