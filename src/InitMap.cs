/*
 * Sets up the map scene when its object wakes: it loads the background camera, applies the saved
 * sound preference, starts the Facebook integration with a callback, schedules the update dialog,
 * starts analytics, tracking and ads, and handles deep links and promo prizes. OnEnable leads to
 * ShowSceneLoaded, which picks the daily rewards menu or the main map menu. When the app resumes,
 * sound, deep linking and immersive mode are applied again. The nested callback reacts only to
 * challenge retrieval, which can start ShowPendingDialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitMap : MonoBehaviour
{
	void Awake()
	{
		TimerLog.Log("InitMap", "ChargeMainScene Awake charge");
		
		WhiteCamera();
		SoundActivate();
		
		// Init runs only if the integration is not yet initialized, but the callback below is
		// added on every Awake.
		if(!FacebookIntegration.Instance.IsInitialized())
		{
			FacebookIntegration.Instance.Init(false);
		}
		
		FacebookIntegration.Instance.Add(new FacebookInitCallback(this));
		
		// Invoke finds the method by its name string, so renaming ShowUpdateDialog would stop the
		// dialog without a compile error.
		Invoke("ShowUpdateDialog", 2.0f);
		AnalyticsManager.GetInstance().Init();
		TrackingManager.GetInstance().GameStart();
		ApplicationActivated();
		
		InitAdsManager.Instance.Ads();
		
		DeepLinking();
		TimerLog.Log("InitMap", "ChargeMainScene Awake End charge");
	}
	
	public void OnEnable()
	{
		TimerLog.Log("InitMap", "ChargeMainScene OnEnable");
		// In Unity, OnEnable runs after Awake, so the initial GUI is chosen each time this
		// component is enabled.
		ShowSceneLoaded();
		TimerLog.Log("InitMap", "ChargeMainScene OnEnable End");	
		
	}

	
	public void WhiteCamera()
	{
		// sacamos la camara blanca de fondo
		Instantiate(Resources.Load("GameResources/Map/Camera/MapCamera"));
	}
	
	private string advertiserID = "YOUR_ADVERTISER_ID";
	private string conversionKey = "YOUR_CONVERSION_KEY";
	
	public void DeepLinking()
	{
		// Deep-link exceptions are caught and logged so that the promo prize check below still
		// runs.
		try
		{
			FacebookIntegration.Instance.DeepLinking();
		}
		catch(System.Exception e)
		{
			Debug.Log("DeepLinking Error: " + e);
		}
		
		if(SFPromoCodesManager.Instance.HasPrizeToGive())
		{
			SFPromoCodesManager.Instance.GivePrize();
		}
	}

	/** Arranca el dialogo de actualización del juego */
	public void ShowUpdateDialog()
	{
		InitUpdateDialogManager.Instance.ShowUpdateDialog();
	}


	/** Pinta un aviso en caso de que la versión del juego sea diferente a la registrada por el usuario la última vez */
	public void ShowNewVersionDialog()
	{
		string newVersion = new TrackedBundleVersion().current.version;

		// Example: saved version "1.2", current "1.3", localized text present → "1.3" is stored
		// and the new-version menu may open, but ShowSceneLoaded is not called; an empty saved
		// version (first run) takes the else branch instead.
		if(newVersion != PlayerSaveGame.GetInstance().GetVersion() &&
			PlayerSaveGame.GetInstance().GetVersion() != string.Empty &&
			Localization.Get("new_version_desc") != string.Empty)
		{
			PlayerSaveGame.GetInstance().SetVersion(newVersion);

			// A missing GameConfig counts as the dialog being enabled.
			if(ConfigManager.GetInstance().GameConfig == null || ConfigManager.GetInstance().GameConfig.NewVersionDialogActivated)
			{
				GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_NEW_VERSION);
			}
		}
		else
		{
			PlayerSaveGame.GetInstance().SetVersion(newVersion);
			ShowSceneLoaded();
		}
	}
	
	/** Funcion que pinta el GUI inicial */
	public void ShowSceneLoaded()
	{	
		// Daily rewards need more than 5 recorded entries, a reward still open today and
		// IsStartPlay being false; otherwise the main map menu opens.
		if(PlayerSaveGame.GetInstance().GetTimesEntered() > 5 && DailyRewardManager.GetInstance().CanBeRewardedToday() && !PlayerSaveGame.GetInstance().IsStartPlay())
		{
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_DAILY_REWARDS);
		}
		else 
		{
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAP_MAIN_MENU);
		}

		// A GPGSManager instance is created from Resources every time this method runs.
		Instantiate(Resources.Load("GPGSManager"));
		
		// venimos de quitar la pantalla de splash
		TimerLog.Log("ChangeSplash", "init map ShowSceneLoaded");
	}
	
	/** Identifica cuando el usuario accede por primera vez a la aplicación */
	private void ApplicationActivated()
	{
		int timesEntered = PlayerSaveGame.GetInstance().GetTimesEntered();
		// The counter is raised only while it is 0 or 1 (0→1, then 1→2); from 2 on, this method
		// does nothing.
		if (timesEntered <= 1)
		{
			AnalyticsManager.GetInstance().TrackEventApplicationActivated();
			PlayerSaveGame.GetInstance().SetTimesEntered(timesEntered + 1);
		}
	}

	/** En caso de cierre de la aplicación lanzamos un evento para capturar el aviso */
	private void OnApplicationPause(bool paused)
    {
    	// On pause, the currently shown menu is sent as an analytics event; on resume, the setup
    	// steps are repeated.
    	if (paused)
    	{
			string actualMenuName = GUIManager.GetInstance().GetActualMenuName();
			AnalyticsManager.GetInstance().TrackEvent("PauseGui", AnalyticsManager.GetInstance().ParamsFactory.WhichGui(actualMenuName, "PauseGui"), false);
    	}
		else
		{
			SoundActivate();

			DeepLinking();
			SFImmersiveMode.Activate();
		}
	}
	
	private void SoundActivate()
	{
		//Silenciar el juego
		bool activeSound = PlayerSaveGame.GetInstance().GetPreferenceSound();

		SceneAssembler.GetInstance().TurnSound(activeSound);

		// Activamos el sonido
		AudioListener.volume = 1;

		SoundManager.InitSoundManager();
	}
	
	
	public void ShowPendingDialog()
	{
		// Retries once per second until a Facebook user exists; if the current menu is not one of
		// the two main menus, the dialog is dropped with no further retry.
		if(FacebookIntegration.Instance.GetActualUser() != null)
		{
			if(GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_MAIN_MENU ||
			  GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_MAP_MAIN_MENU)
			{
				Debug.Log("Showing FB Challenge");
				GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN);
			}
		}
		else
		{
			Invoke("ShowPendingDialog", 1.0f);
		}
	}
	
	public class FacebookInitCallback : FacebookIntegrationCallBack
	{
		/// <summary>
		/// Kept so the challenge handler can call back into the scene object.
		/// </summary>
		InitMap parent;
		public FacebookInitCallback(InitMap parent)
		{
			this.parent = parent;
		}
		
		public void OnInitialized(){}
		public void OnMyPictureCallback(Texture texture){}
		public void OnLogged(bool logged){}
		public void OnHideUnityCallBack(bool isGameShown){}
		public void OnFriends(Dictionary<string, FBUserDAO> friends){}
		public void OnFriendTexture(FBUserDAO friend){}
		public void OnUserUpdate(FBUserDAO user){}
		public void OnQueryScoreUpdated(Dictionary<string, FBUserDAO> usersUpdatedScore){}
		public void OnQueryMeScoreUpdated(FBUserDAO meUser){}
		public void OnShareUserMeScoreCallBack(){}
		public void OnSharedAll(FBResult result){}
		public void OnChallenged(FBResult result){}

		/// <summary>
		/// The only acting handler; it removes itself after the first retrieval, so the pending dialog
		/// shows once per registration. The integration manager files the requests themselves.
		/// </summary>
		public void OnChallengesRetrieved(FBResult result, List<FBRequestDAO> requests)
		{
			Debug.Log("Init Challenges");
			
			// Null or empty request lists show nothing, but the callback is still removed.
			if(requests != null && requests.Count > 0)
			{
				parent.ShowPendingDialog();
			}
			FacebookIntegration.Instance.Remove(this);
		}

		public void OnChallengeDeleted(FBResult result){}
		public void OnLikesRetrieved(FBResult result,List<object> likes){}
		public void OnPageLikeRetrieved(FBResult result, object page, bool liked){}
		public void OnDeepLinking(FBResult result)
		{
			Debug.Log("Init DEEP LINKING");
		}
		public void OnDeepLinkingActionObject(FBResult result) 
		{
			Debug.Log("Init DEEP LINKING ACTION OBJECT");
		}
	}
}
