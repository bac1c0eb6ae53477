/*
 * Lazily created singleton that hands out the active SFSocialPlatform. Callers reach the backend
 * through its SocialPlatform property.
 */
using UnityEngine;
public class SocialIntegrationManager
{
	#region variables
	private SFSocialPlatform socialPlatform;
	
	private static SocialIntegrationManager instance;
	#endregion
	
	#region social platforms functions
	/// <summary>
	/// The field is set only here, so this always resolves to PlayGamesManager's shared instance.
	/// </summary>
	public SFSocialPlatform SocialPlatform
	{
		get
		{
			if(socialPlatform == null)
			{
				socialPlatform = PlayGamesManager.Instance;
			}
			return socialPlatform;
		}
	}
	
	public static SocialIntegrationManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new SocialIntegrationManager();
			}
			return instance;
		}
	}
	#endregion
}
