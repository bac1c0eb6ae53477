using UnityEngine;

/// <summary>
/// Properties of the Android device the game runs on.
/// </summary>
public static class AndroidProperties
{
	private const string API_TAG = "API-";

	private static int androidSDK = -1;

	/// <summary>
	/// The Android API level, read from the system name the engine reports, for example "Android
	/// OS 4.4.2 / API-19 (KOT49H/937116)" gives 19. Anything else gives 0.
	/// </summary>
	public static int GetAndroidSDK ()
	{
		if (androidSDK < 0) {
			androidSDK = 0;
			string os = SystemInfo.operatingSystem;
			int start = (os != null) ? os.IndexOf (API_TAG) : -1;
			if (start >= 0) {
				start += API_TAG.Length;
				int end = start;
				while (end < os.Length && char.IsDigit (os [end])) {
					end++;
				}
				if (end > start) {
					androidSDK = int.Parse (os.Substring (start, end - start));
				}
			}
		}
		return androidSDK;
	}
}
