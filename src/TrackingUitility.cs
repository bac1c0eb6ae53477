/*
 * Each OnApplicationPause call flips inBackground; only the call that sets it reports going to
 * background, tagged ingame or with the current menu name, and quitting reports the flag.
 */
using UnityEngine;

public class TrackingUitility : MonoBehaviour {
	
	bool inBackground;
	
	void OnApplicationPause() {
		if(!inBackground) {
			inBackground = true;
			if(GUIManager.GetInstance().GetStateInGame()) {
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackToBackground("ingame");
			} else {
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackToBackground(GUIManager.GetInstance().GetActualMenuName());
			}
			
		} else {
			inBackground = false;
		}
	}

	void OnApplicationQuit() {
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackExitGame(inBackground);
	}
}
