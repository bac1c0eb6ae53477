// Stand-in for the MobileAppTracking plugin's MATBinding: each call is a log line.
using UnityEngine;

public static class MATBinding
{
	public static void Init(string advertiserId, string conversionKey)
	{
		Debug.Log("MAT init: advertiser " + advertiserId);
	}

	public static void SetExistingUser(bool existingUser)
	{
		Debug.Log("MAT existing user: " + existingUser);
	}

	public static void MeasureSession()
	{
		Debug.Log("MAT session measured");
	}
}
