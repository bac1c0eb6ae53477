#if UNITY_ANDROID
using UnityEngine;
using FyberPlugin;
using System.Collections.Generic;

public class FyberListener
{
	private static FyberListener _instance = null;

	private Settings settings;
	private Ad videoAd;
	private Ad interstitialAd;
	private Ad ofwAd;

	//Fyber Settings
	public string appId = "YOUR_FYBER_APP_ID";
	public string securityToken = "YOUR_FYBER_SECURITY_TOKEN";
	public string userId = string.Empty;
	
	public string customCurrencyName = "Chocolates";
	
	private FyberListener()
	{
		Init();
	}
	
	#region PROPERTIES
	public static FyberListener Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new FyberListener();
			}
			return _instance;
		}
	}
	#endregion
	
	#region METHODS
	
	/**
     * Initializes the component by setting up a new settings object.
     * The AdAvailable callback will also be registered so that the ad can be displayed later.
     */
    private void Init()
    {
		settings = Fyber.With(appId)
                .WithUserId(userId)
				.WithSecurityToken(securityToken)
				.Start();
	
		var additionalParams = new Dictionary<string, string>();
        additionalParams.Add("additionalParam", "WOOT");
        additionalParams.Add("anotherOne", "ImHERE");
        settings.AddParameters(additionalParams);

        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.AdStarted += OnAdStarted;
	}

	public void SetFyberDelegate(IFyberDelegate fyberDelegate)
	{
		FyberCallback.AdAvailable += fyberDelegate.OnAdAvailable;
		FyberCallback.AdNotAvailable += fyberDelegate.OnAdNotAvailable;
		FyberCallback.RequestFail += fyberDelegate.OnRequestFail;
		FyberCallback.AdStarted += fyberDelegate.OnAdStarted;
		FyberCallback.AdFinished += fyberDelegate.OnAdFinished;
		FyberCallback.VirtualCurrencySuccess += fyberDelegate.OnCurrencyResponse;
		FyberCallback.VirtualCurrencyError += fyberDelegate.OnCurrencyErrorResponse;
		FyberCallback.NativeError += fyberDelegate.OnNativeExceptionReceivedFromSDK;
	}

	public void RemoveFyberDelegate(IFyberDelegate fyberDelegate)
	{
		FyberCallback.AdAvailable -= fyberDelegate.OnAdAvailable;
		FyberCallback.AdNotAvailable -= fyberDelegate.OnAdNotAvailable;
		FyberCallback.RequestFail -= fyberDelegate.OnRequestFail;
		FyberCallback.AdStarted -= fyberDelegate.OnAdStarted;
		FyberCallback.AdFinished -= fyberDelegate.OnAdFinished;
		FyberCallback.VirtualCurrencySuccess -= fyberDelegate.OnCurrencyResponse;
		FyberCallback.VirtualCurrencyError -= fyberDelegate.OnCurrencyErrorResponse;
		FyberCallback.NativeError -= fyberDelegate.OnNativeExceptionReceivedFromSDK;
	}

	public void RequestOfferWall()
	{
		OfferWallRequester.Create().Request();
	}
	
	public void RequestRewardedVideo()
	{
		RewardedVideoRequester.Create().Request();
	}
	
	public void RequestVirtualCurrency()
	{
		VirtualCurrencyRequester.Create().Request();
	}
	
	public void ShowOfferWall()
	{
		if (ofwAd != null)
		{
			ofwAd.Start();
			ofwAd = null;
		}
	}

    public void ShowVideo()
    {
        if (videoAd != null)
        {
            videoAd.Start();
            videoAd = null;
        }
        else
        {
            Debug.Log("FyberListener: No Video to show!");
        }
    }

    private void OnAdAvailable(Ad ad)
    {
        if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            this.videoAd = ad;
        }
        else if (ad.AdFormat == AdFormat.INTERSTITIAL)
        {
            this.interstitialAd = ad;
        }
        else if (ad.AdFormat == AdFormat.OFFER_WALL)
        {
            this.ofwAd = ad;
        }
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
        switch (adFormat)
        {
            case AdFormat.OFFER_WALL:
                this.ofwAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                this.videoAd = null;
                break;
            case AdFormat.INTERSTITIAL:
                this.interstitialAd = null;
                break;
            default:
                break;
        }
    }

    private void OnAdStarted(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                this.ofwAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                this.videoAd = null;
                break;
            case AdFormat.INTERSTITIAL:
                this.interstitialAd = null;
                break;
            default:
                break;
        }
    }
	#endregion
}
#endif
