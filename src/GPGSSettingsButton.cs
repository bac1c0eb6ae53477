/*
 * Drives a settings button's label and its click action from PlayGamesManager's signed-in state.
 * OnEnable caches the manager and sets the label. Update then re-checks it every frame. LogUser
 * either opens the leaderboard or toggles sign-in.
 */
using UnityEngine;

public class GPGSSettingsButton : MonoBehaviour {

	public UILocalize descLocalize;
	
	public bool showLeaderboard;
	public bool showInIOS;
	
	private PlayGamesManager initGPGManager;
	
	/// <summary>
	/// The manager must be cached here because LogUser and RefreshDescLocalize both read this
	/// field.
	/// </summary>
	void OnEnable () 
	{
		this.initGPGManager = PlayGamesManager.Instance;
		
		if(this.initGPGManager.IsSigned)
		{
			if(this.descLocalize != null)
			{
				this.descLocalize.key = "settings_google_connected";
				this.descLocalize.OnLocalize();
			}
		}
		else
		{
			if(this.descLocalize != null)
			{
				this.descLocalize.key = "settings_google_login";
				this.descLocalize.OnLocalize();
			}
		}
	}

	/// <summary>
	/// Sign-in finishes in a callback, so polling each frame keeps the label right once
	/// authentication settles.
	/// </summary>
	public void Update()
	{
		RefreshDescLocalize();
	}
	
	/// <summary>
	/// When showLeaderboard is set, this never signs out; ShowLeaderBoard itself starts a sign-in
	/// if needed.
	/// </summary>
	public void LogUser()
	{
		if( this.showLeaderboard )
		{
			this.initGPGManager.ShowLeaderBoard();
		}
		else
		{
			if(!this.initGPGManager.IsSigned)
			{
				this.initGPGManager.SignIn();
			}
			else
			{
				this.initGPGManager.SignOut();
			}	
		}
		
		// This may still show the old state until the async sign-in returns; Update corrects it
		// later.
		RefreshDescLocalize();
	}
	
	public void RefreshDescLocalize()
	{
		if(this.descLocalize != null)
		{
			if(this.initGPGManager.IsSigned)
			{
				this.descLocalize.key = "settings_google_connected";
				this.descLocalize.OnLocalize();
			}
			else
			{
				this.descLocalize.key = "settings_google_login";
				this.descLocalize.OnLocalize();
			}
		}
	}
}
