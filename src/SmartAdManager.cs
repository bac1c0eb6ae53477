/*
 * Decides whether a player sees banner and interstitial ads by asking an ordered list of rule
 * objects, built by a lazily created singleton. Three rules can mark the player as premium: a
 * tracked spend total of at least 5, an owned double coins item, or an owned starter pack item.
 * Two rules gate ads on play time, time since the last ad, launch count and SmartAdsConfig
 * switches. Banners and interstitials need no rule to report premium and at least one rule to
 * allow that ad type. The game-over, main-menu and startup checks bypass the list and ask a single
 * rule directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SmartAdManager
{
	/// <summary>
	/// Startup threshold used when no SmartAdsConfig is loaded; it is compared with
	/// TrackingManager.GameTimePlayed inside ShowAdOnEnterRule.ShouldShow.
	/// </summary>
	private const float SMART_MIN_SESSION_TIME = 60f;
	/// <summary>
	/// GetInstance assigns this on its first call and returns the same object afterwards.
	/// </summary>
	public static SmartAdManager instance;

	List<ISmartAdRule> rules;
	/// <summary>
	/// Kept outside the list so MustShowIntersitialsOnInit can query the same object whose showed
	/// flag ShowInterstitialAds sets; RemoveRule or ClearRules takes it out of the loops but not
	/// out of this reference.
	/// </summary>
	private ShowAdOnEnterRule showAdOnEnterRule;

	private SmartAdManager()
	{
		Init();
	}

	public static SmartAdManager GetInstance()
	{
		if(instance == null)
		{
			instance = new SmartAdManager();
		}

		return instance;
	}

	/// <summary>
	/// Calling this again rebuilds the list and the on-enter rule, dropping rules added with
	/// AddRule and resetting the showed flag.
	/// </summary>
	public void Init()
	{
		CreateBasicRules();
	}

	private void CreateBasicRules()
	{
		// Order matters because the loops stop at the first true answer: ShowAdOnEnterRule is
		// last, so its ShowInterstitialAds runs only when ShowAdsRule refused an interstitial.
		rules = new List<ISmartAdRule>();
		rules.Add(new PremiumPayerUserRule());
		rules.Add(new PremiumDoubleCoinsPaidRule());
		rules.Add(new PremiumStarterPackPaidRule());
		rules.Add(new ShowAdsRule());
		showAdOnEnterRule = new ShowAdOnEnterRule();
		rules.Add(showAdOnEnterRule);
	}

	/// <summary>
	/// Null rules are ignored; the same rule can be added twice and is then queried twice.
	/// </summary>
	public void AddRule(ISmartAdRule rule)
	{
		if(rules != null && rule != null)
		{
			rules.Add(rule);
		}
	}

	/// <summary>
	/// List.Remove drops only the first matching entry.
	/// </summary>
	public void RemoveRule(ISmartAdRule rule)
	{
		if(rules != null && rules.Count > 0 && rule != null)
		{
			rules.Remove(rule);
		}
	}

	public void ClearRules()
	{
		if(rules != null)
		{
			rules.Clear();
		}
	}

	public bool MustShowBanners()
	{
		// Short-circuit evaluation means the banner rules are not queried at all for premium
		// users.
		return !IsPremiumUser() && CanShowBannerAds();
	}

	public bool MustShowInterstitials()
	{
		return !IsPremiumUser() && CanShowInterstitialAds();
	}

	public bool MustShowIntersitialsOnGameOver()
	{
		// A fresh rule on every call, so there is no state; premium status and the rule list are
		// ignored, and the result is false when no config is loaded.
		return new ShowAdOnGameOver().ShowInterstitialAds();
	}

	public bool MustShowIntersitialsOnMainMenu()
	{
		return new ShowAdOnMainMenu().ShowInterstitialAds();
	}

	public bool MustShowIntersitialsOnInit()
	{
		float sessionTime = SMART_MIN_SESSION_TIME;
		if(ConfigManager.GetInstance().SmartAdsConfig != null)
		{
			sessionTime = ConfigManager.GetInstance().SmartAdsConfig.MinSessionTime;
		}
		// Unlike ShowInterstitialAds, ShouldShow does not set showed, so this can keep returning
		// true until the interstitial path latches the flag.
		return showAdOnEnterRule.ShouldShow(sessionTime);
	}

	public bool IsPremiumUser()
	{
		bool isPremium = false;
		if(rules != null && rules.Count > 0)
		{
			// Stops at the first rule that reports premium; an empty or null list means not
			// premium.
			for(int i = 0, count = rules.Count; i < count && !isPremium; i++)
			{
				ISmartAdRule rule = rules[i];
				isPremium = rule.IsPremium();
			}
		}
		return isPremium;
	}

	private bool CanShowInterstitialAds()
	{
		bool adsEnabled = false;
		if(rules != null && rules.Count > 0)
		{
			// The three premium rules always answer false here, so with the default list the
			// result comes from ShowAdsRule, then ShowAdOnEnterRule.
			for(int i = 0, count = rules.Count; i < count && !adsEnabled; i++)
			{
				ISmartAdRule rule = rules[i];
				adsEnabled = rule.ShowInterstitialAds();
			}
		}
		return adsEnabled;
	}

	private bool CanShowBannerAds()
	{
		bool adsEnabled = false;
		if(rules != null && rules.Count > 0)
		{
			for(int i = 0, count = rules.Count; i < count && !adsEnabled; i++)
			{
				ISmartAdRule rule = rules[i];
				adsEnabled = rule.ShowBannerAds();
			}
		}
		return adsEnabled;
	}

	#region PREMIUM_USER RULES

	private class PremiumPayerUserRule : ISmartAdRule
	{
		private const float MIN_MONEY_TO_PAY_TO_BE_PREMIUM = 5f;
		public PremiumPayerUserRule()
		{

		}

		public bool IsPremium()
		{
			bool isPremium = false;					
			float moneyTotal = GetTotalMoneyPaid();
			// The comparison is inclusive: a total of exactly 5 counts as premium.
			isPremium = moneyTotal >= MIN_MONEY_TO_PAY_TO_BE_PREMIUM;

			return isPremium;
		}

		public bool ShowBannerAds()
		{
			return false;
		}

		public bool ShowInterstitialAds()
		{
			return false;
		}
		
		private float GetTotalMoneyPaid()
		{
			float moneyTotal = 0f;
			moneyTotal = TrackingManager.GetInstance().MoneySpent.z;
			
			return moneyTotal;
		}
	}

	private class PremiumDoubleCoinsPaidRule : ISmartAdRule
	{
		private const int DOUBLE_COINS_DATA_ID = 88;

		public PremiumDoubleCoinsPaidRule()
		{

		}

		public bool IsPremium()
		{
			bool hasBoughtDoubleCoins = false;

			IData data =  GlobalItemManager.Instance.GetSavedOrDefaultData(DOUBLE_COINS_DATA_ID);
			ItemSimple item = null;
			if(data != null)
			{
				// A direct cast, so saved data of any other type throws InvalidCastException
				// instead of yielding null.
				item = (ItemSimple)data;
			}

			if(item != null)
			{
				// Any positive amount counts as bought.
				hasBoughtDoubleCoins = item.amount > 0;
			}
			
			return hasBoughtDoubleCoins;
		}
		
		public bool ShowBannerAds()
		{
			return false;
		}
		
		public bool ShowInterstitialAds()
		{
			return false;
		}
	}

	private class PremiumStarterPackPaidRule : ISmartAdRule
	{
		public PremiumStarterPackPaidRule()
		{
			
		}
		
		public bool IsPremium()
		{
			bool hasBoughtStarterPack = false;

			IData data =  GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalItemManager.DB_ID_STARTER_PACK);
			ItemSimple item = null;
			if(data != null)
			{
				item = (ItemSimple)data;
			}

			if(item != null)
			{
				// Same test as the double coins rule, keyed on the starter pack id.
				hasBoughtStarterPack = item.amount > 0;
			}
			
			return hasBoughtStarterPack;
		}
		
		public bool ShowBannerAds()
		{
			return false;
		}
		
		public bool ShowInterstitialAds()
		{
			return false;
		}
	}
	
	#endregion

	#region AD RULES

	private class ShowAdsRule : ISmartAdRule
	{
		/// <summary>
		/// Fallback values, all in seconds, used only when no config is loaded.
		/// </summary>
		private const float MIN_SESSION_TIME = 60f;
		private const float TIME_BETWEEN_BANNERS = 180f;
		private const float TIME_BETWEEN_INTERSTITIALS = 60f;
		public ShowAdsRule()
		{
			
		}
		
		public bool IsPremium()
		{
			return false;
		}
		
		public bool ShowBannerAds()
		{
			bool show = false;
			// With no config the ad is still considered using the defaults; with config, both the
			// master Activated switch and the banner switch must be on.
			if(ConfigManager.GetInstance().SmartAdsConfig == null || (ConfigManager.GetInstance().SmartAdsConfig.BannersEnabled
				&& ConfigManager.GetInstance().SmartAdsConfig.Activated))
			{
				float timeBetweenBanners = TIME_BETWEEN_BANNERS;
				float minSessionTime = MIN_SESSION_TIME;
				if(ConfigManager.GetInstance().SmartAdsConfig != null)
				{
					timeBetweenBanners = ConfigManager.GetInstance().SmartAdsConfig.TimeBetweenBanners;
					minSessionTime = ConfigManager.GetInstance().SmartAdsConfig.MinSessionTime;
				}
				show = ShowAds(minSessionTime, timeBetweenBanners);
			}
			return show;
		}
		
		public bool ShowInterstitialAds()
		{
			bool show = false;
			if(ConfigManager.GetInstance().SmartAdsConfig == null || (ConfigManager.GetInstance().SmartAdsConfig.InterstitialsEnabled
				&& ConfigManager.GetInstance().SmartAdsConfig.Activated))
			{
				float timeBetweenInterstitials = TIME_BETWEEN_INTERSTITIALS;
				float minSessionTime = MIN_SESSION_TIME;
				if(ConfigManager.GetInstance().SmartAdsConfig != null)
				{
					timeBetweenInterstitials = ConfigManager.GetInstance().SmartAdsConfig.TimeBetweenInterstitials;
					minSessionTime = ConfigManager.GetInstance().SmartAdsConfig.MinSessionTime;
				}
				show = ShowAds(minSessionTime, timeBetweenInterstitials, true);
			}
			return show;
		}
		
		private bool ShowAds(float minSessionTime, float minTimeBetweenAds, bool interstitial = false)
		{
			bool showAds = false;
			
			float sessionTime = GetSessionTime();
			DateTime nowTime = DateTime.Now;
			DateTime lastShowAdTime = GetLastShowedTime(interstitial);
			
			// Both comparisons are strict, e.g. with the defaults a banner needs more than 60 s
			// played and more than 180 s since the last banner; at exactly 60 s played the answer
			// is false.
			showAds = sessionTime > minSessionTime && (nowTime - lastShowAdTime).TotalSeconds > minTimeBetweenAds;
			
			return showAds;
		}
		
		private float GetSessionTime()
		{
			float sessionTime = 0f;
			sessionTime = TrackingManager.GetInstance().GameTimePlayed;
			
			return sessionTime;
		}
		
		private DateTime GetLastShowedTime(bool interstitial)
		{
			DateTime time = TrackingManager.DateNullValue;
			time = interstitial ? TrackingManager.GetInstance().LastInterstitialTime : TrackingManager.GetInstance().LastBannerTime;
			
			return time;
		}
	}

	private class ShowAdOnEnterRule : ISmartAdRule
	{
		private const float MIN_SESSION_TIME = 60f;
		private const int MIN_TIMES_ENTERED = 2;
		
		/// <summary>
		/// Latches true the first time ShowInterstitialAds decides to show; ShouldShow then returns
		/// false for the life of this instance.
		/// </summary>
		protected bool showed = false;
		
		public ShowAdOnEnterRule()
		{
			
		}
		
		public bool IsPremium()
		{
			return false;
		}
		
		public bool ShowBannerAds()
		{
			return false;
		}
		
		public bool ShowInterstitialAds()
		{
			float minSessionTime = MIN_SESSION_TIME;
			if(ConfigManager.GetInstance().SmartAdsConfig != null)
			{
				minSessionTime = ConfigManager.GetInstance().SmartAdsConfig.MinSessionTime;
			}
			
			bool show = ShowAds(minSessionTime);
			
			return show;
		}
		
		private bool ShowAds(float minSessionTime)
		{
			bool show = false;
			
			if(ConfigManager.GetInstance().SmartAdsConfig == null || (ConfigManager.GetInstance().SmartAdsConfig.StartupInterstitialActivated
				&& ConfigManager.GetInstance().SmartAdsConfig.Activated))
			{
				show = ShouldShow(minSessionTime);
				
				// Only moves the flag from false to true, never back.
				if(!showed)
				{
					showed = show;
				}
			}
			
			return show;
		}
		
		public bool ShouldShow(float minSessionTime)
		{
			bool show = false;
			
			if(ConfigManager.GetInstance().SmartAdsConfig == null || (ConfigManager.GetInstance().SmartAdsConfig.StartupInterstitialActivated
				&& ConfigManager.GetInstance().SmartAdsConfig.Activated))
			{
				float sessionTime = GetSessionTime();
				int timesEntered = PlayerSaveGame.GetInstance().GetTimesEntered();
				
				int minTimesEntered = MIN_TIMES_ENTERED;
				if(ConfigManager.GetInstance().SmartAdsConfig != null)
				{
					minTimesEntered = ConfigManager.GetInstance().SmartAdsConfig.MinTimesEnteredToShowStartupInterstitial;
				}
				
				// Either condition suffices: with the defaults a third launch (3 > 2) shows even
				// at 0 s played, while a second launch needs more than 60 s of play.
				show = !showed && (timesEntered > minTimesEntered || sessionTime > minSessionTime);
			}
			
			return show;
		}
		
		private float GetSessionTime()
		{
			float sessionTime = 0f;
			sessionTime = TrackingManager.GetInstance().GameTimePlayed;
			
			return sessionTime;
		}
	}

	private class ShowAdOnGameOver : ISmartAdRule
	{
		private const bool GAMEOVER_INTERSITIALS_ACTIVATED = false;
		private const bool GAMEOVER_BANNERS_ACTIVATED = false;
		public ShowAdOnGameOver()
		{
			
		}
		
		public bool IsPremium()
		{
			return false;
		}
		
		public bool ShowBannerAds()
		{
			bool show = GAMEOVER_BANNERS_ACTIVATED;
			return show;
		}
		
		public bool ShowInterstitialAds()
		{
			bool show = GAMEOVER_INTERSITIALS_ACTIVATED;
			if(ConfigManager.GetInstance().SmartAdsConfig != null)
			{
				// When config exists it overrides the default regardless of the master Activated
				// switch.
				show = ConfigManager.GetInstance().SmartAdsConfig.GameoverInterstitialActivated;
			}
			
			return show;
		}
		
	}

	private class ShowAdOnMainMenu : ISmartAdRule
	{
		private const bool MAINMENU_INTERSITIALS_ACTIVATED = false;
		private const bool MAINMENU_BANNERS_ACTIVATED = false;
		public ShowAdOnMainMenu()
		{
			
		}
		
		public bool IsPremium()
		{
			return false;
		}
		
		public bool ShowBannerAds()
		{
			bool show = MAINMENU_BANNERS_ACTIVATED;
			return show;
		}
		
		public bool ShowInterstitialAds()
		{
			bool show = MAINMENU_INTERSITIALS_ACTIVATED;
			if(ConfigManager.GetInstance().SmartAdsConfig != null)
			{
				// Same pattern as the game-over rule: the config flag wins, and false is used when
				// no config is loaded.
				show = ConfigManager.GetInstance().SmartAdsConfig.MainMenuInterstitialActivated;
			}
			
			return show;
		}
	}

	#endregion
}
