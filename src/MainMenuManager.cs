/*
 * On each enable, hides the menu's control buttons and colliders while the tutorial-progress pref
 * equals 23, then turns on immersive mode and preloads a rewarded video. The hidden objects are
 * not re-shown here.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

	public GameObject settingsButton;
	public GameObject settingsCollider;
	public GameObject multiplier;
	public GameObject missionsButton;
	public GameObject missionsCollider;
	public GameObject dailyChallengeButton;
	public GameObject dailyChallengeCollider;
	public GameObject zonesButton;
	public GameObject zonesCollider;
	public GameObject selectCharacterButton;
	public GameObject misteryBoxButton;
	public GameObject helmetsButton;
	public GameObject leaderboardButton;
	public GameObject shopButton;

	void OnEnable(){
		if (PlayerPrefs.GetInt ("UserHasEndTutorial", 0) == 23) { // tutorial end turn off control buttons
			zonesButton.SetActive(false);
			zonesCollider.SetActive(false);

			settingsButton.SetActive(false);
			settingsCollider.SetActive(false);

			multiplier.SetActive(false);
			missionsButton.SetActive(false);
			missionsCollider.SetActive(false);
			dailyChallengeButton.SetActive(false);
			dailyChallengeCollider.SetActive(false);
			selectCharacterButton.SetActive(false);
			misteryBoxButton.SetActive(false);
			helmetsButton.SetActive(false);
			leaderboardButton.SetActive(false);
			shopButton.SetActive(false);
		}
		SFImmersiveMode.Activate ();
		// LoadVideo only requests when videos are enabled and none is cached, so repeated menu
		// visits do not stack requests.
		NewVideoManager.Instance.LoadVideo ();
	}
}
