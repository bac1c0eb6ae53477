/// <summary>
/// One rule of SmartAdManager: whether it makes the user premium, and whether it lets banners and
/// interstitials show.
/// </summary>
public interface ISmartAdRule
{
	bool IsPremium ();

	bool ShowBannerAds ();

	bool ShowInterstitialAds ();
}
