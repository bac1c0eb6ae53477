/*
 * Exposes the GAdsLibManager interstitial calls as public methods for wiring test buttons.
 */
using UnityEngine;

public class TestAdLib : MonoBehaviour{

	public void CacheInterstitial(){
		GAdsLibManager.CacheInterstitial ();
	}

	public void ShowCachedInterstitial(){
		GAdsLibManager.ShowCachedInterstitial ();
	}

	public void ShowInterstitial(){
		GAdsLibManager.ShowInterstitial ();
	}
}
