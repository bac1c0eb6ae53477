/*
 * Lazily created singleton that registers itself as the Fyber delegate and manages one cached
 * rewarded video. ShowVideo plays the cached video, or opens the loading dialog and requests one.
 * SDK callbacks then lead to Reward, Aborted or Error. automaticRetry separates background
 * preloading, where failures re-request quietly, from manual loading with the dialog open, where
 * failures go to LoadingVideoManager as states.
 */
using UnityEngine;

public class NewVideoManager : IFyberDelegate {

	public enum VideoReward {
		MISTERY_BOX,
		NORMAL_COIN,
		PREMIUM_COIN,
		CONTINUE
	}

	/// <summary>
	/// Trace in manual mode: failures one to three show Retry, and the fourth resets the counter
	/// and shows Error. In automatic mode the first three re-request and the fourth stops quietly.
	/// </summary>
	private const int MAX_PETITION_TIMES = 3;

	public VideoReward rewardType;
	private int rewardAmount;
	private int petitionTimes;
	protected bool videoAvailable = false;
	private bool continueRewardedOnThisRun = false;
	private bool automaticRetry = true;

	private static NewVideoManager _instance;

	/// <summary>
	/// The constructor is private, so registration with FyberListener happens on the first Instance
	/// access.
	/// </summary>
	private NewVideoManager () {
		FyberListener.Instance.SetFyberDelegate (this);
	}

	public VideoReward RewardType {
		get {
			return rewardType;
		}
	}

	public int RewardAmount {
		get {
			return rewardAmount;
		}
	}

	public bool VideoAvailable {
		get {
			return videoAvailable;
		}
	}

	public bool ContinueRewardedOnThisRun {
		get {
			return continueRewardedOnThisRun;
		}
		set {
			continueRewardedOnThisRun = value;
		}
	}
	
	public static NewVideoManager Instance {
		get {
			if(_instance == null){
				_instance = new NewVideoManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns false while the config or its third-party section is missing.
	/// </summary>
	public bool IsEnabled () {
		bool thirdPartyEnabled = false;
		ConfigManager configManager = ConfigManager.GetInstance();
		if(configManager != null && configManager.ThirdPartyConfig != null){
			thirdPartyEnabled = configManager.ThirdPartyConfig.GetThirdParty("sponsor_pay");
		}
		return thirdPartyEnabled;
	}

	public void LoadVideo(){
		if (IsEnabled() && !videoAvailable) {
			FyberListener.Instance.RequestRewardedVideo();
		}
	}

	public void ManualLoadVideo () {
		// Automatic retry stays off until Reset, Reward, Aborted or a final Error turns it back
		// on.
		automaticRetry = false;
		LoadVideo ();
	}

	public void Reset () {
		automaticRetry = true;
		petitionTimes = 0;
	}

	public void ShowVideo(VideoReward reward, int amount = 0){
		// The reward is stored first, so the callback-driven Reward later applies the one
		// requested here.
		this.rewardType = reward;
		this.rewardAmount = amount;

		if (videoAvailable) {
			FyberListener.Instance.ShowVideo();
		} else {
			GUIManager.GetInstance().ShowLoadingVideo();
			LoadVideo();
		}
	}

	public void Reward(){
		this.videoAvailable = false;
		this.automaticRetry = true;
		GUIManager.GetInstance().CloseLoadingVideoDialog ();
		if (this.rewardType == VideoReward.MISTERY_BOX) {
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MYSTERY_BOX);
		} else if (this.rewardType == VideoReward.CONTINUE) {
			ContinueRewardedOnThisRun = true;
			SceneAssembler.GetInstance ().GetForrestControlScript ().RespawnNow ();
			SceneAssembler.GetInstance ().GetSetGeneratorManager ().ForrestReset ();
			
			AnalyticsManager.GetInstance().Continues++;
			AnalyticsManager.GetInstance().TrackEvent( "ModuleContinue_video", AnalyticsManager.GetInstance().ParamsFactory.GameContinue(), false);
			AnalyticsManager.GetInstance().TrackEvent("Continue Game", AnalyticsManager.GetInstance().ParamsFactory.ContinueGame(new Vector3(0,0,0)), false);
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackContinue(true);
		}else {
			// Premium coins go in component 1 and normal coins in component 0. For example,
			// NORMAL_COIN with amount 50 adds (50, 0, 0).
			Vector3 coinAmount = Vector3.zero;
			coinAmount[(rewardType == VideoReward.PREMIUM_COIN?1:0)] = (float) rewardAmount;
			SceneAssembler.GetInstance().AddCoins(coinAmount);
			if(GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_SHOP_REWARDS){
				GUIManager.GetInstance().UpdateTopBarMoney (); // cuando abres en la tienda
			}
		}
		// Preloads the next video once the current one is consumed.
		LoadVideo ();
	}

	public void Error () {
		if (petitionTimes < MAX_PETITION_TIMES) {
			petitionTimes++;
			if (automaticRetry) {
				LoadVideo();
			}else {
				GUIManager.GetInstance().ChangeLoadingVideoState(LoadingVideoManager.State.Retry);
			}
		} else {
			petitionTimes = 0;
			if(!automaticRetry){
				GUIManager.GetInstance().ChangeLoadingVideoState(LoadingVideoManager.State.Error);
				automaticRetry = true;
			}
		}
	}

	public void Aborted () {
		videoAvailable = false;
		if (automaticRetry) {
			LoadVideo();
		}else {
			GUIManager.GetInstance().ChangeLoadingVideoState(LoadingVideoManager.State.Aborted);
			automaticRetry = true;
		}
	}

	public void OnCurrencyResponse (FyberPlugin.VirtualCurrencyResponse response)
	{
	}

	public void OnCurrencyErrorResponse (FyberPlugin.VirtualCurrencyErrorResponse vcsError)
	{
	}

	public void OnAdAvailable (FyberPlugin.Ad ad)
	{
		petitionTimes = 0;
		this.videoAvailable = true;
		// The video is cached either way; in manual mode the player is already waiting, so it
		// also plays at once.
		if (!automaticRetry) {
			ShowVideo (this.rewardType, this.rewardAmount);
		}
	}

	public void OnAdNotAvailable (FyberPlugin.AdFormat adFormat)
	{
		Error ();
	}

	public void OnRequestFail (FyberPlugin.RequestError error)
	{
		Error ();
	}

	public void OnAdStarted (FyberPlugin.Ad ad)
	{
	}

	public void OnAdFinished (FyberPlugin.AdResult result)
	{
		// Any finished ad clears the failure count.
		petitionTimes = 0;
		// Only a "CLOSE_FINISHED" message counts as watched; any other message, or null, is
		// treated as an abort.
		if (result.Message != null && result.Message.Equals ("CLOSE_FINISHED")) {
			if (rewardType == VideoReward.MISTERY_BOX) {
				SFGameAnalyticsManager.Instance.ForrestEventTracker.misteryBoxByVideo = true;
			}
			Reward ();
		} else {
			Aborted ();
		}
	}

	public void OnNativeExceptionReceivedFromSDK (string message)
	{
	}
}
