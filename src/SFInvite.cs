/*
 * Button handlers: one sends Facebook friend invites and then logs an FbInvite analytics event,
 * the other opens the Facebook status menu.
 */
using UnityEngine;


public class SFInvite : MonoBehaviour {
	
	void Awake(){

	}
	
	public void InviteButtonAction()
	{

		FacebookIntegrationManager.Instance.InviteFriends();

		AnalyticsManager.GetInstance().TrackEvent("FbInvite", AnalyticsManager.GetInstance().ParamsFactory.FbInvite(), false);
	}
	
	public void ChallengeButtonAction()
	{
		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN);
	}
}
