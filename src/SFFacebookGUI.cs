using UnityEngine;

/// <summary>
/// SF facebook GUI.
/// It will Trigger the events related to facebook GUI in the game.
/// </summary>
public class SFFacebookGUI : MonoBehaviour 
{
	
	/// <summary>
	/// Subscribes before logging in, so the invite screen opens once scores have been queried.
	/// </summary>
	public void Init ()
	{
		FacebookIntegrationManager.Instance.OnQueryScoresEvent += ShowInviteGui;
		FacebookIntegrationManager.Instance.Login();
	}
	
	public void ShowFriends()
	{
		// If the player never logged in, this shows the Play Games leaderboard when signed in,
		// otherwise the friends menu. If a past session is inactive, it logs in again. If logged
		// in, it shows the invite screen now.
		if (!FacebookIntegrationManager.Instance.IsLogged() && 
		    !FacebookIntegrationManager.Instance.PlayerLoggedPreviously())
		{
			/* No ha hecho login en facebook aún y no estaba ya logeado, probar con PlayGames */
			if(PlayGamesManager.Instance.IsSigned)
			{
				CloseFriends();
				PlayGamesManager.Instance.ShowLeaderBoard();
			}
			else
				GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FRIENDS);
		}
		else if (!FacebookIntegrationManager.Instance.IsLogged() && 
		    	 FacebookIntegrationManager.Instance.PlayerLoggedPreviously())
		{
			/* Session no active try login */
			FacebookIntegrationManager.Instance.OnQueryScoresEvent += ShowInviteGui;
			FacebookIntegrationManager.Instance.Login();
		}
		else
		{
			ShowInviteGui();	
		}
	}
	
	public void ShowInviteGui ()
	{
		// Unsubscribes itself so each login opens the screen once.
		FacebookIntegrationManager.Instance.OnQueryScoresEvent -= ShowInviteGui;	
		
		CloseFriends();
		FacebookIntegrationManager.Instance.LoadFacebookData(); 
		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_INVITE);
	}
	
	/// <summary>
	/// Acts only when the friends menu is the current one. logged is not used.
	/// </summary>
	public void CloseFriends(bool logged = false)
	{
		if (GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_FRIENDS)
		{
			GUIManager.GetInstance().ReturnToPreviousGUI();
		}
	}
}
