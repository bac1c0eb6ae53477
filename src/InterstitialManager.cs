/*
 * Loads the ad configuration on Awake, and in Start may show or cache an interstitial when none is
 * cached yet. ShowAds shows one only when the config allows interstitials on launch or on the main
 * menu and interstitials are currently due, and it records each show for tracking. In every other
 * case it caches one if none is cached. The On* methods log their message, and a dismissal also
 * requests the next interstitial to be cached.
 */
using UnityEngine;

public class InterstitialManager : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        LoadAds();
    }

    void Start()
    {
        // If an interstitial is already cached by Start, ShowAds is skipped entirely, so nothing
        // is shown or tracked at launch.
        if(!GAdsLibManager.IsInterstitialCached())
        {
            ShowAds();
        }
    }

    void Update()
    {

    }

    public void LoadAds()
    {
        GAdsLibManager.LoadAndroidAdsConfig(string.Empty);
    }

    public void ShowAds()
    {
        if(SmartAdManager.GetInstance().MustShowIntersitialsOnInit()
            || SmartAdManager.GetInstance().MustShowIntersitialsOnMainMenu())
        {
            if(SmartAdManager.GetInstance().MustShowInterstitials())
            {
                if(GAdsLibManager.IsInterstitialCached())
                {
                    // This GameObject's name is passed along with every show and cache request.
                    GAdsLibManager.ShowCachedInterstitial(name);
                }
                else
                {
                    GAdsLibManager.ShowInterstitial(name);
                }

                // The tracking call follows either show path, cached or not.
                TrackingManager.GetInstance().InterstitialShowed();
            }
            else
            {
                if(!GAdsLibManager.IsInterstitialCached())
                {
                    GAdsLibManager.CacheInterstitial(name);
                }
            }
        }
        else
        {
            if(!GAdsLibManager.IsInterstitialCached())
            {
                GAdsLibManager.CacheInterstitial(name);
            }
        }
    }

    public void OnInterstitialCached(string message)
    {
        Debug.Log(" [GAdsLib/AdsTest] - OnInterstitialCached: " + message);
    }

    public void OnInterstitialDisplayed(string message)
    {
        Debug.Log(" [GAdsLib/AdsTest] - OnInterstitialDisplayed: " + message);
    }

    public void OnInterstitialDismissed(string message)
    {
        Debug.Log(" [GAdsLib/AdsTest] - OnInterstitialDismissed: " + message);
        GAdsLibManager.CacheInterstitial(name);
    }

    public void OnAdManagerLoaded(string message)
    {
        Debug.Log(" [GAdsLib/AdsTest] - OnAdManagerLoaded: " + message);
    }

}
