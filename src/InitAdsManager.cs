/*
 * Decides when a startup or main-menu interstitial is shown: Ogury through WPresage once per
 * startup when the third-party config enables it, and the cached GAdsLibManager interstitial
 * otherwise. Ads is called at start; the class is not a MonoBehaviour, so OnApplicationPause runs
 * only when a caller forwards it. WHandlerImpl takes the Ogury answer and falls back to the cached
 * interstitial when no ad is found.
 */
using UnityEngine;

public class InitAdsManager {

	private static InitAdsManager instance = null;

	public static InitAdsManager Instance {
		get {
			if (instance == null ) {
				instance = new InitAdsManager();
			}
			return instance;
		}

	}

	public void OnApplicationPause (bool paused)
	{
		if (ConfigManager.GetInstance ().ThirdPartyConfig != null && ConfigManager.GetInstance ().ThirdPartyConfig.GetThirdParty ("ogury_ads")) {
			OguryPaused (paused);
		}
	}

	private void OguryPaused (bool paused)
	{
		// Only a resume can show an ad, and only when both the main-menu and the general
		// interstitial rules allow it.
		if (!paused) {
			if (SmartAdManager.GetInstance ().MustShowIntersitialsOnMainMenu () && SmartAdManager.GetInstance().MustShowInterstitials ()) {
				ShowOgury();
			}
		}
	}

	private void ShowOgury ()
	{
		WHandlerImpl wHandler = new WHandlerImpl ();
		WPresage.AdToServe ("interstitial", wHandler);
		AnalyticsManager.GetInstance().TrackEventOguryResquest();
	}

	public void Ads ()
	{
		if (SmartAdManager.GetInstance ().MustShowIntersitialsOnInit () || SmartAdManager.GetInstance ().MustShowIntersitialsOnMainMenu ()) {
			if (SmartAdManager.GetInstance().MustShowInterstitials()) {
				if (ConfigManager.GetInstance ().ThirdPartyConfig != null && ConfigManager.GetInstance ().SmartAdsConfig != null && ConfigManager.GetInstance ().ThirdPartyConfig.GetThirdParty ("ogury_ads")
						&& ConfigManager.GetInstance ().SmartAdsConfig.StartupInterstitialActivated && !ConfigManager.GetInstance ().SmartAdsConfig.StartupInterstitialShowed) {
						ShowOgury();
						// Marking it shown sends every later call down the cached-interstitial
						// branch.
						ConfigManager.GetInstance().SmartAdsConfig.StartupInterstitialShowed = true;
				}else{
					GAdsLibManager.ShowCachedInterstitial ();
					// A new interstitial is cached right after showing so the next call has one
					// ready.
					GAdsLibManager.CacheInterstitial ();
					TrackingManager.GetInstance ().InterstitialShowed ();
				}
			}
		}
	}

	public class WHandlerImpl : WPresage.WHandler
	{
		public WHandlerImpl ()
		{
		}
		
		public void OnAdNotFoundHandler ()
		{
			Debug.Log ("onAdNotFoundHandler");
			// Same fallback as the else branch of Ads.
			GAdsLibManager.ShowCachedInterstitial ();
			GAdsLibManager.CacheInterstitial ();
			TrackingManager.GetInstance ().InterstitialShowed ();
			AnalyticsManager.GetInstance ().TrackEventOguryResponse (false);
			
		}
		
		public void OnAdFoundHandler ()
		{
			Debug.Log ("onAdFoundHandler");		
			
			TrackingManager.GetInstance ().InterstitialShowed ();
			AnalyticsManager.GetInstance ().TrackEventOguryResponse (true);
		}
	}
}
