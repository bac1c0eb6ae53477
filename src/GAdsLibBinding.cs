using UnityEngine;
using System.Runtime.InteropServices;

public class GAdsLibBinding : MonoBehaviour {
	
	#if UNITY_IOS
	
	//One time for serving and managing ads refernce
	[DllImport ("__Internal")] private static extern void _loadAdManager(string gameObjectName);
	
	//Show banner with position TOP/BOTTOM 
	[DllImport ("__Internal")] private static extern void _startServingAdsWithPosition(int bannerPosition,int bannerSize);
	
	//Show banner with different positions
	[DllImport ("__Internal")] private static extern void _startServingAds(int x,int y,int bannerSize);
	
	//Stop banner
	[DllImport ("__Internal")] private static extern void _stopServingAds();
	
	//Show Interstitial
	[DllImport ("__Internal")] private static extern void _showIntersitalWithCallBack(string gameObjectName);
	
	//Cache Interstitial
	[DllImport ("__Internal")] private static extern void _cacheIntersitalWithCallBack(string gameObjectName);
	
	//Is Interstitial Cached
	[DllImport ("__Internal")] private static extern bool _isInterstitialCached();
	
	//Show Cached Interstitial
	[DllImport ("__Internal")] private static extern void _showCachedIntersitalWithCallBack(string gameObjectName);
	

	//Load Ad Manager One time for serving and managing ads refernce
	public static void LoadAdManager(string gameObjectName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_loadAdManager(gameObjectName);
		}
	}
	
	//Show banner with position TOP/BOTTOM 
	public static void StartServingAds(GAdsLibManager.AdPosition bannerPosition, GAdsLibManager.AdSize bannerSize)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_startServingAdsWithPosition((int)bannerPosition,(int)bannerSize);
		}
	}
	
	//Show banner with different positions
	public static void StartServingAds (int x,int y, GAdsLibManager.AdSize bannerSize)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_startServingAds(x,y,(int)bannerSize);
		}
	}

	//Stop banner
	public static void StopServingAds ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_stopServingAds();
		}
	}

	//Show Interstitial
	public static void ShowInterstitial(string gameObjectName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!string.IsNullOrEmpty(gameObjectName))
			{
				_showIntersitalWithCallBack (gameObjectName);
			}
			else
			{
				_showIntersitalWithCallBack ("default");
			}

		}
	}

	//Cache Interstitial
	public static void CacheInterstitial(string gameObjectName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!string.IsNullOrEmpty(gameObjectName))
			{
				_cacheIntersitalWithCallBack (gameObjectName);
			}
			else
			{
				_cacheIntersitalWithCallBack ("default");
			}

		}
	}

	//Is Interstitial Cached
	public static bool IsInterstitialCached()
	{
		bool adCached = false;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adCached = _isInterstitialCached();
		}
		return adCached;
	}

	//Show Cached Interstitial
	public static void ShowCachedInterstitial(string gameObjectName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!string.IsNullOrEmpty(gameObjectName))
			{
				_showCachedIntersitalWithCallBack (gameObjectName);
			}
			else
			{
				_showCachedIntersitalWithCallBack ("default");
			}

		}
	}
	#endif
}
