/*
 * At Start, passes configUrl to GAdsLibManager's Android config loader, then requests an
 * interstitial cache; ShowAd shows the cached interstitial, then requests another.
 */
using UnityEngine;
using SponsorPay;
public class TestAds : MonoBehaviour {		
	public string configUrl;	
	private void Start () {
		Debug.Log("GAdsLibBinding.LoadAdsConfig(configUrl);");
		GAdsLibManager.LoadAndroidAdsConfig(configUrl);
		Debug.Log("GAdsLibBinding.CacheInterstitial();");
		GAdsLibManager.CacheInterstitial();		
	}
	
	public void ShowAd(){
		Debug.Log("GAdsLibBinding.ShowCachedInterstitial();");
		GAdsLibManager.ShowCachedInterstitial();
		Debug.Log("GAdsLibBinding.CacheInterstitial();");
		// Requests the next cache immediately after showing.
		GAdsLibManager.CacheInterstitial();		
	}
}
