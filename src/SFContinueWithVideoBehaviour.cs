/*
 * Drives the popup that offers a video in exchange for a continue. Enabling it registers it as the
 * Fyber delegate, shows the loading look and asks SFContinueVideoManager to load a video. The SDK
 * callbacks then play the ad when one is available, or switch to the error look when none is. When
 * playback ends, they either grant the continue through the manager or show the aborted look with
 * a retry button. Retry restarts the load, and Close unregisters the delegate before returning to
 * the previous GUI.
 */
using System;
using UnityEngine;

public class SFContinueWithVideoBehaviour : MonoBehaviour, IFyberDelegate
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
		// Registered before the load starts so the availability callbacks for this request reach
		// this object.
		FyberListener.Instance.SetFyberDelegate (this);
		ChangeState (State.Loading);
		LoadVideo ();
	}

	public void LoadVideo ()
	{ 
		Debug.Log ("SFContinueWithVideoBehaviour Load Video Request...");
		SFContinueVideoManager.Instance.LoadVideo ();
	}

	public void ShowVideo ()
	{
		Debug.Log ("SFContinueWithVideoBehaviour Starting Video...");
		FyberListener.Instance.ShowVideo ();
	}

	public void Retry ()
	{
		ChangeState (State.Loading);
		LoadVideo ();
	}

	public void Reward ()
	{
		// Unlike the daily reward popup, this does not call Close, so the screen is not left from
		// here.
		SFContinueVideoManager.Instance.Reward ();
	}

	public void Error ()
	{
		Debug.Log ("SFContinueWithVideoBehaviour ERROR ");
		ChangeState (State.Error);
	}

	public void Aborted ()
	{
		ChangeState (State.Aborted);
	}

	public void Close ()
	{
		try {
			// A failure while unregistering is only logged, so the player can still leave the
			// popup.
			FyberListener.Instance.RemoveFyberDelegate (this);
		} catch (Exception ex) {
			Debug.LogError ("SFContinueWithVideoBehaviour " + ex.Message);
		}
		GUIManager.GetInstance ().ReturnToPreviousGUI ();
	}

	private void ChangeState (State state)
	{
		bool newRetrySpriteActive = false;
		// These defaults give the loading look if a value outside the three states is passed.
		bool newLoadingSpriteActive = true;
		string localizeTextKey = "continuewithvideo_loading";
		switch (state) {
		case State.Loading:
			newRetrySpriteActive = false;
			newLoadingSpriteActive = true;
			localizeTextKey = "continuewithvideo_loading";
			break;
		case State.Aborted:
			newRetrySpriteActive = true;
			newLoadingSpriteActive = false;
			localizeTextKey = "continuewithvideo_aborted";
			break;
		case State.Error:
			newRetrySpriteActive = true;
			newLoadingSpriteActive = false;
			localizeTextKey = "continuewithvideo_error";
			break;
		default:
			// nothing to change
			break;
		}
		// Child objects are looked up by name again on every change, replacing whatever was
		// assigned in the inspector.
		RefreshObjects ();
		retrySprite.SetActive (newRetrySpriteActive);
		loadingSprite.SetActive (newLoadingSpriteActive);
		// A failed text lookup is logged and leaves the old label text, after the sprites have
		// already been switched.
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
		Debug.Log ("SFContinueWithVideoBehaviour OnCurrencyResponse");
	}
	
	public void OnCurrencyErrorResponse (FyberPlugin.VirtualCurrencyErrorResponse vcsError)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnCurrencyErrorResponse");
	}
	
	public void OnAdAvailable (FyberPlugin.Ad ad)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnAdAvailable: " + ad.PlacementId);
		ShowVideo ();
	}
	
	public void OnAdNotAvailable (FyberPlugin.AdFormat adFormat)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnAdNotAvailable: " + adFormat.ToString ());
		Error ();
	}
	
	public void OnRequestFail (FyberPlugin.RequestError error)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnRequestFail: " + error.Description);
		Error ();
	}
	
	public void OnAdStarted (FyberPlugin.Ad ad)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnAdStarted");
	}
	
	public void OnAdFinished (FyberPlugin.AdResult result)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnAdFinished: " + result.Message);
		// Only this exact message counts as a fully watched video; a null message or any other
		// value is treated as aborted and offers a retry.
		if (result.Message != null && result.Message.Equals ("CLOSE_FINISHED")) {
			Debug.Log ("SFContinueWithVideoBehaviour FYBER Reward");
			Reward ();
		} else {
			Debug.Log ("SFContinueWithVideoBehaviour FYBER Aborted");
			Aborted ();
		}
	}
	
    public void OnNativeExceptionReceivedFromSDK(String message)
	{
		Debug.Log ("SFContinueWithVideoBehaviour OnNativeExceptionReceivedFromSDK: " + message);
	}
}
