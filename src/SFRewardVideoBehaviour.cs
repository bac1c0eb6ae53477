/*
 * Runs the daily reward video popup with the same flow as the continue popup. On enable it becomes
 * the Fyber delegate, shows loading and asks SFDailyRewardVideoManager for a video. An available
 * ad is played at once, while an unavailable ad or a failed request shows the error look. The end
 * of playback either grants the reward and closes the popup or shows the aborted look with a retry
 * button.
 */
using System;
using UnityEngine;

public class SFRewardVideoBehaviour : MonoBehaviour, IFyberDelegate
{
	public GameObject retrySprite, loadingSprite;
	public UILabel messageLabel;

	public enum State {
		Loading,
		Aborted,
		Error
	}

	private void OnEnable ()
	{
		// Registered before the load so this request's callbacks arrive here.
		FyberListener.Instance.SetFyberDelegate (this);
		ChangeState (State.Loading);
		LoadVideo ();
	}

	public void LoadVideo ()
	{ 
		SFDailyRewardVideoManager.Instance.LoadVideo ();
	}

	public void ShowVideo ()
	{
		Debug.Log ("SFRewardVideoBehaviour Starting Video...");
		FyberListener.Instance.ShowVideo ();
	}

	public void Retry ()
	{
		ChangeState (State.Loading);
		LoadVideo ();
	}

	public void Reward ()
	{
		SFDailyRewardVideoManager.Instance.Reward (); 
		// Closing right after the reward unregisters the delegate and returns to the previous GUI,
		// so a finished video leaves the popup without any further tap.
		Close ();
	}

	public void Error ()
	{
		ChangeState (State.Error);
	}

	public void Aborted ()
	{
		ChangeState (State.Aborted);
	}

	public void Close ()
	{
		try {
			// An unregister failure is only logged so the GUI still goes back.
			FyberListener.Instance.RemoveFyberDelegate (this);
		} catch (Exception ex) {
			Debug.LogError ("SFContinueWithVideoBehaviour " + ex.Message);
		}
		GUIManager.GetInstance ().ReturnToPreviousGUI ();
	}

	private void ChangeState (State state)
	{
		bool newRetrySpriteActive = false;
		// Loading-look defaults, kept if a value outside the three states arrives.
		bool newLoadingSpriteActive = true;
		string localizeTextKey = "rewardvideo_loading";
		switch (state) {
		case State.Loading:
			newRetrySpriteActive = false;
			newLoadingSpriteActive = true;
			localizeTextKey = "rewardvideo_loading";
			break;
		case State.Aborted:
			newRetrySpriteActive = true;
			newLoadingSpriteActive = false;
			localizeTextKey = "rewardvideo_aborted";
			break;
		case State.Error:
			newRetrySpriteActive = true;
			newLoadingSpriteActive = false;
			localizeTextKey = "rewardvideo_error";
			break;
		default:
			// nothing to change
			break;
		}
		// Children are found again by name on each state change, overwriting the inspector fields.
		RefreshObjects ();
		retrySprite.SetActive (newRetrySpriteActive);
		loadingSprite.SetActive (newLoadingSpriteActive);
		// A missing translation is logged; the sprites have already been switched by then.
		try {
			messageLabel.text = Localization.Get (localizeTextKey);
		} catch (Exception exception) {
			Debug.LogError ("SFContinueWithVideoBehaviour " + exception.Message);
		}
	}

	private void RefreshObjects ()
	{
		retrySprite = ObjectFinder.FindGameObject (this.gameObject, "PlayButton", true);
		loadingSprite = ObjectFinder.FindGameObject (this.gameObject, "Loading", true);
		GameObject messageLabelGameObject = ObjectFinder.FindGameObject (this.gameObject, "MessageLabel", true);
		messageLabel = messageLabelGameObject.GetComponent<UILabel> ();
	}

	public void OnCurrencyResponse (FyberPlugin.VirtualCurrencyResponse response)
	{
		Debug.Log ("SFRewardVideoBehaviour OnCurrencyResponse");
	}
	
	public void OnCurrencyErrorResponse (FyberPlugin.VirtualCurrencyErrorResponse vcsError)
	{
		Debug.Log ("SFRewardVideoBehaviour OnCurrencyResponse");
	}
	
	public void OnAdAvailable (FyberPlugin.Ad ad)
	{
		Debug.Log ("SFRewardVideoBehaviour OnAdAvailable: " + ad.PlacementId);
		ShowVideo ();
	}
	
	public void OnAdNotAvailable (FyberPlugin.AdFormat adFormat)
	{
		Debug.Log ("SFRewardVideoBehaviour OnAdNotAvailable: " + adFormat.ToString ());
		Error ();
	}
	
	public void OnRequestFail (FyberPlugin.RequestError error)
	{
		Debug.Log ("SFRewardVideoBehaviour OnRequestFail: " + error.Description);
		Error ();
	}
	
	public void OnAdStarted (FyberPlugin.Ad ad)
	{
		Debug.Log ("SFRewardVideoBehaviour OnCurrencyResponse");
	}
	
	public void OnAdFinished (FyberPlugin.AdResult result)
	{
		Debug.Log ("SFRewardVideoBehaviour OnMBEResultReceived: " + result.Message);
		// Only this exact message means the video was watched to the end; null or any other
		// message counts as aborted and offers a retry.
		if (result.Message != null && result.Message.Equals ("CLOSE_FINISHED")) {
			Reward ();
		} else {
			Aborted ();
		}
	}
	
    public void OnNativeExceptionReceivedFromSDK(String message)
	{
		Debug.Log ("SFRewardVideoBehaviour OnNativeExceptionReceivedFromSDK: " + message);
	}
}
