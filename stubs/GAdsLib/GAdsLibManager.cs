// Stand-in for the GAdsLib ads plugin's Android manager: interstitials are always there; callbacks go by SendMessage to the named GameObject.
using UnityEngine;

public static class GAdsLibManager
{
	static bool cached;

	public static void LoadAndroidAdsConfig(string configUrl)
	{
		Debug.Log("GAdsLib config loaded: " + configUrl);
	}

	public static bool IsInterstitialCached()
	{
		return cached;
	}

	public static void CacheInterstitial(string gameObjectName = null)
	{
		cached = true;
		Send(gameObjectName, "OnInterstitialCached");
	}

	public static void ShowCachedInterstitial(string gameObjectName = null)
	{
		if (!cached)
		{
			Debug.Log("GAdsLib: no cached interstitial to show");
			return;
		}
		cached = false;
		Show(gameObjectName);
	}

	public static void ShowInterstitial(string gameObjectName = null)
	{
		Show(gameObjectName);
	}

	static void Show(string gameObjectName)
	{
		Debug.Log("GAdsLib interstitial shown");
		// Both are sent at once with nothing shown, where the plugin sends the dismissal only when
		// the player closes the ad.
		Send(gameObjectName, "OnInterstitialDisplayed");
		Send(gameObjectName, "OnInterstitialDismissed");
	}

	static void Send(string gameObjectName, string callback)
	{
		GameObject receiver = string.IsNullOrEmpty(gameObjectName) ? null : GameObject.Find(gameObjectName);
		if (receiver != null) receiver.SendMessage(callback, "interstitial", SendMessageOptions.DontRequireReceiver);
	}
}
