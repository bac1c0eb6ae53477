/*
 * On Android SDK 12 or later, shows a localized label saying whether the player is signed in to
 * Google Play Games; on older versions it hides its own game object. While signed out, it listens
 * for authentication results. Success updates the label, records sign-in with the scene's manager
 * and stops listening, while failure only clears the pending flag so that another tap retries.
 */
using UnityEngine;

public class GPGSGoalsButton : MonoBehaviour
{
	public UILocalize descLocalize;

	private bool userSignedIn;
	private bool showingAchievements;
	private bool logging;

	/// <summary>
	/// True only while the handlers are attached, so OnDisable removes them once and never detaches
	/// handlers it did not add.
	/// </summary>
	private bool subscribed;

	private void OnEnable ()
	{
		if (AndroidProperties.GetAndroidSDK () >= 12) {
			userSignedIn = PlayGameServices.isSignedIn ();
			if (userSignedIn) {
				descLocalize.key = "goals_google_view";
				descLocalize.OnLocalize ();
			} else {
				GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
				GPGManager.authenticationFailedEvent += authenticationFailedEvent;
				subscribed = true;
				descLocalize.key = "goals_google_notsigned";
				descLocalize.OnLocalize ();
			}
		} else {
			gameObject.SetActive (false);
		}
	}

	private void OnDisable ()
	{
		if (AndroidProperties.GetAndroidSDK () >= 12) {
			if (subscribed) {
				GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
				GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
				subscribed = false;
			}
		}
	}

	public void ShowAchievements ()
	{
		if (userSignedIn && !showingAchievements) {
			showingAchievements = true;
			PlayGameServices.showAchievements ();
			showingAchievements = false;
		} else if (!showingAchievements) {
			LogUser ();
		}
	}

	public void LogUser ()
	{
		// The logging flag keeps repeated taps from starting a second authentication until a
		// success or failure event clears it.
		if ((AndroidProperties.GetAndroidSDK () >= 12) && !userSignedIn && !logging) {
			logging = true;
			PlayGameServices.authenticate ();
		}
	}

	private void authenticationSucceededEvent (string authenticationResult)
	{
		SceneAssembler.GetInstance ().GetGPGSManager ().SetIsSigned (true);

		userSignedIn = true;

		descLocalize.key = "goals_google_view";
		descLocalize.OnLocalize ();

		logging = false;

		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		subscribed = false;

		Debug.Log ("<color=green>authenticationSucceededEvent: " + authenticationResult + "</color>");
	}

	private void authenticationFailedEvent (string authenticationResult)
	{
		logging = false;

		Debug.LogError ("authenticationFailedEvent: " + authenticationResult);
	}
}
