/*
 * Lazily created singleton that limits a coin reward video by a minimum interval between rewards,
 * kept in PlayerPrefs. LoadData reads the last reward date and the interval. LoadVideo requests a
 * video only when AlreadyRewarded is false and the "sponsor_pay" flag is on. Reward adds the prize
 * of StoreReward, logs analytics, stamps today's date and saves. StoreReward must be set before
 * Reward runs, because Reward reads its Prize and Name.
 */
using UnityEngine;
using System;

public class SFDailyRewardVideoManager {
	private const int DEFAULT_MIN_TIME_BETWEEN_VIDEOS = 24 * 60 * 60 /*seconds*/;
	
	// Esta propiedad sustituye opción seleccionable
	protected const bool DAILY_FUNCTION_ENABLED = false;
	
	public const string MIN_TIME_BETWEEN_VIDEOS_PREF = "min_time_between_videos_pref";
	public const string LAST_REWARD_VIDEO_TIME_PREF = "last_reward_video_time_pref";
	
	private static SFDailyRewardVideoManager _instance;
	
	private bool dailyFunctionEnabled;

	protected RewardVideoData data = null;

	protected StoreRewardDAO reward = null;

	private SFDailyRewardVideoManager() {
		LoadData();
	}
	
	public static SFDailyRewardVideoManager Instance{
		get{
			if(_instance == null){
				_instance = new SFDailyRewardVideoManager();
			}
			return _instance;
		}
	}
	
	public void LoadData() {
		data = new RewardVideoData();
		
		// A missing key returns null, so the date stays DateTime.MinValue, which means no reward
		// has been recorded yet.
		string dateString = PlayerPrefs.GetString(LAST_REWARD_VIDEO_TIME_PREF, null);
		
		if(dateString!=null && dateString.Length > 0){
			data.LastRewardVideoTime = DateTime.Parse(dateString);
		}
		
		data.MinTimeBetweenVideos = PlayerPrefs.GetInt(MIN_TIME_BETWEEN_VIDEOS_PREF, DEFAULT_MIN_TIME_BETWEEN_VIDEOS);
		// This overrides the RewardVideoData default of true with false, so AlreadyRewarded
		// returns false and the interval is not enforced.
		data.DailyFunctionEnabled = DAILY_FUNCTION_ENABLED;
	}
	
	public void SaveData() {
		if(data != null){
			if(!Data.LastRewardVideoTime.Equals(DateTime.MinValue)){
				// Only the date part is written, which matches the DateTime.Today value that
				// Reward stores. LoadData parses it back with DateTime.Parse.
				PlayerPrefs.SetString(LAST_REWARD_VIDEO_TIME_PREF, Data.LastRewardVideoTime.ToLongDateString());
			}
			PlayerPrefs.SetInt(MIN_TIME_BETWEEN_VIDEOS_PREF, Data.MinTimeBetweenVideos);
		}
	}

	public bool IsEnabled() {
		bool result = false;
		ConfigManager configManager = ConfigManager.GetInstance();
		if(configManager != null && configManager.ThirdPartyConfig != null){
			result = configManager.ThirdPartyConfig.GetThirdParty("sponsor_pay");
		}
		return result;
	}
	
	public void LoadVideo() {
		if((data != null)
		&& !AlreadyRewarded()
		&& IsEnabled()){
			FyberListener.Instance.RequestRewardedVideo();
		}
	}
	
	public void Reward() {
		SceneAssembler.GetInstance().AddCoins(reward.Prize);
		
		AnalyticsManager.GetInstance().TrackEvent("Reward",AnalyticsManager.GetInstance().ParamsFactory.Reward(reward.Name),false);
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.Reward, reward.Name, reward.Prize);
		
		// Today is midnight, so the interval counts from the start of the day, not from the moment
		// of the reward.
		Data.LastRewardVideoTime = DateTime.Today;
		
		SaveData();
	}
	
	public bool AlreadyRewarded() {
		bool result = false;
		
		if(Data.DailyFunctionEnabled){
			if(!Data.LastRewardVideoTime.Equals(DateTime.MinValue)){
				// Example: a reward stored at today's midnight, checked at 10:00, gives 36000
				// seconds. With the default of 86400, 36000 - 86400 is below zero, so the player
				// counts as already rewarded.
				int totalSeconds = System.Convert.ToInt32((DateTime.Now - Data.LastRewardVideoTime).TotalSeconds);
				result = (totalSeconds - Data.MinTimeBetweenVideos) < 0;
			}
		}
		return result;
	}
	
	public class RewardVideoData{
		protected DateTime lastRewardVideoTime;
		protected int minTimeBetweenVideos;
		protected bool dailyFunctionEnabled;

		public RewardVideoData() {
			lastRewardVideoTime = DateTime.MinValue;
			minTimeBetweenVideos = DEFAULT_MIN_TIME_BETWEEN_VIDEOS;
			
			// Esta propiedad sustituye opción seleccionable --> / DAIL_FUNCION_ENABLED
			dailyFunctionEnabled = true;
		}
		
		public DateTime LastRewardVideoTime {
			get {
				return lastRewardVideoTime;
			}
			set {
				lastRewardVideoTime = value;
			}
		}
		
		public int MinTimeBetweenVideos {
			get {
				return minTimeBetweenVideos;
			}
			set {
				minTimeBetweenVideos = value;
			}
		}
		
		public bool DailyFunctionEnabled {
			get {
				return dailyFunctionEnabled;
			}
			set {
				dailyFunctionEnabled = value;
			}
		}
	}


	public RewardVideoData Data{
		get {
			// Reloads from PlayerPrefs when no data has been loaded, so callers never get null.
			if(data == null){
				LoadData();
			}
			return data;
		}
	}

	public StoreRewardDAO StoreReward {
		get {
			return reward;
		}
		set {
			reward = value;
		}
	}
}
