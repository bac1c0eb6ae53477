/*
 * Lazily created singleton that records whether a rewarded-video continue was already granted in
 * the current run. LoadVideo asks FyberListener for a rewarded video only while no reward has been
 * given and the "sponsor_pay" third-party flag is on. Reward respawns the character, resets the
 * set generator, logs the continue to analytics and marks the run as rewarded. After that,
 * LoadVideo does nothing until Reset is called.
 */
using UnityEngine;

public class SFContinueVideoManager {
	protected bool rewardedOnThisRun;
	
	protected int cost = 2;
	
	private static SFContinueVideoManager _instance;

	private SFContinueVideoManager() {
		// Sets the flag to false and the cost to 2, the same starting state a later Reset
		// restores.
		Reset();
	}
	
	public static SFContinueVideoManager Instance{
		get{
			if(_instance == null){
				_instance = new SFContinueVideoManager();
			}
			return _instance;
		}
	}
	
	public void Reset(){
		RewardedOnThisRun = false;
		cost = 2;
	}
	
	public void LoadVideo() {
		if(!RewardedOnThisRun && IsEnabled()){
			FyberListener.Instance.RequestRewardedVideo();
		}
	}
	
	public bool IsEnabled() {
		bool result = false;
		ConfigManager configManager = ConfigManager.GetInstance();
		// If the config or its third-party section is missing, result stays false and no video is
		// requested.
		if(configManager != null && configManager.ThirdPartyConfig != null){
			result = configManager.ThirdPartyConfig.GetThirdParty("sponsor_pay");
		}
		return result;
	}
	
	public void Reward() {
		SceneAssembler.GetInstance().GetForrestControlScript().RespawnNow();
		SceneAssembler.GetInstance().GetSetGeneratorManager().ForrestReset();
		
		AnalyticsManager.GetInstance().Continues++;
		AnalyticsManager.GetInstance().TrackEvent("ModuleContinue_video",AnalyticsManager.GetInstance().ParamsFactory.GameContinue(),false);
		AnalyticsManager.GetInstance().TrackEvent("Continue Game", AnalyticsManager.GetInstance().ParamsFactory.ContinueGame(new Vector3(0f,0f,0f)), false);
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackContinue(true);
		RewardedOnThisRun = true;
	}
	
	public bool RewardedOnThisRun {
		get {
			return rewardedOnThisRun;
		}
		set {
			rewardedOnThisRun = value;
		}
	}
	
	public int Cost {
		get {
			return cost;
		}
		set {
			cost = value;
		}
	}
}
