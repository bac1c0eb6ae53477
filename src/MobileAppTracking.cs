/*
 * Lazily created singleton that starts app tracking with the given keys and measures one session.
 */
using UnityEngine;

public class MobileAppTracking
{
	private static MobileAppTracking mobileTracking;
	
	public static MobileAppTracking Instance {
		get {
			if (mobileTracking == null) {
				mobileTracking = new MobileAppTracking ();
			}
			return mobileTracking;
		}
	}

	public void init(string advertiserID, string conversionKey)
	{
		try {
			MATBinding.Init(advertiserID, conversionKey);
			// A player whose entry count is above one, e.g. 2, is reported as existing.
			bool existingUser = (PlayerSaveGame.GetInstance().GetTimesEntered()>1);
			if(existingUser == true){
				MATBinding.SetExistingUser(true);
			} 
			MATBinding.MeasureSession();
		}
		catch (System.IO.IOException) {
			Debug.LogError ("MobileAppTracking Jordan.");
		} 
	}
}
