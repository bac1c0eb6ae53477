/*
 * Dialog shown while a rewarded video loads. On enable it sets its title from the pending reward
 * type and starts a manual load. NewVideoManager later reports Retry, Aborted or Error through
 * GUIManager to ChangeState, which toggles the retry and loading sprites and the localized
 * message. Close returns to the previous GUI and clears the retry counters.
 */
using UnityEngine;

public class LoadingVideoManager : MonoBehaviour {

	public enum State {
		Loading,
		Retry,
		Aborted,
		Error
	}

	public GameObject retrySprite;
	public GameObject loadingSprite;
	public UILabel messageLabel;
	public UILocalize titleLabel;

	private void OnEnable () {
		switch (NewVideoManager.Instance.RewardType) {
		case NewVideoManager.VideoReward.CONTINUE:
			titleLabel.key = "videoreward_continue_title";
			break;
		case NewVideoManager.VideoReward.MISTERY_BOX:
			titleLabel.key = "videoreward_box_title";
			break;
		case NewVideoManager.VideoReward.NORMAL_COIN:
			titleLabel.key = "videoreward_coin_title";
			break;
		case NewVideoManager.VideoReward.PREMIUM_COIN:
			titleLabel.key = "videoreward_bonbon_title";
			break;
		}
		ReloadVideo ();
	}

	/// <summary>
	/// A manual load turns off automatic retry, so failures come back here as states instead of
	/// silent re-requests.
	/// </summary>
	public void ReloadVideo () {
		ChangeState (State.Loading);
		NewVideoManager.Instance.ManualLoadVideo();
	}

	public void ChangeState (State state){
		// The defaults match Loading, so an unlisted state keeps the loading look.
		bool retryEnabled = false;
		bool loadingEnabled = true;
		string message = "videoreward_loading";
		switch(state){
		case State.Loading:
			retryEnabled = false;
			loadingEnabled = true;
			message = "videoreward_loading";
			break;
		case State.Retry:
			retryEnabled = true;
			loadingEnabled = false;
			message = "videoreward_retry";
			break;
		case State.Aborted:
			retryEnabled = true;
			loadingEnabled = false;
			message = "videoreward_aborted";
			break;
		case State.Error:
			retryEnabled = false;
			loadingEnabled = false;
			message = "videoreward_error";
			break;
		default:
			break;
		}
		retrySprite.SetActive (retryEnabled);
		loadingSprite.SetActive (loadingEnabled);
		// A localization failure is only logged; the sprites have already been switched.
		try {
			messageLabel.text = Localization.Get (message);
		} catch (System.Exception ex) {
			Debug.LogError (ex.Message);
		}
	}

	public void Close () {
		GUIManager.GetInstance().ReturnToPreviousGUI();
		NewVideoManager.Instance.Reset ();
	}
}
