using UnityEngine;
using SponsorPay;
public class TestAds : MonoBehaviour {		
	public string configUrl;	
	private void Start () {
		Debug.Log("GAdsLibBinding.LoadAdsConfig(configUrl);");
		// The config is loaded before the first interstitial is cached, so caching can use it.
		GAdsLibBinding.LoadAdsConfig(configUrl);
		Debug.Log("GAdsLibBinding.CacheInterstitial();");
		GAdsLibBinding.CacheInterstitial();		
	}
	
	public void ShowAd(){
		Debug.Log("GAdsLibBinding.ShowCachedInterstitial();");
		GAdsLibBinding.ShowCachedInterstitial();
		Debug.Log("GAdsLibBinding.CacheInterstitial();");
		// Caches the next interstitial right after showing, ready for another call.
		GAdsLibBinding.CacheInterstitial();		
	}
}
