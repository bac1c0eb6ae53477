/*
 * UI hook that opens the achievements screen of SocialIntegrationManager's current platform.
 */
using UnityEngine;

public class ShowSocialPlatformAchievements : MonoBehaviour {

	public void ShowAchievements()
	{
		SocialIntegrationManager.Instance.SocialPlatform.ShowAchievements();
	}
	
}
