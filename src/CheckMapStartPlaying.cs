/*
 * Starts the selected pedestal's run at once when the save flags start-play.
 */
using UnityEngine;

public class CheckMapStartPlaying : MonoBehaviour {

	void Start() {
		if(PlayerSaveGame.GetInstance().IsStartPlay()){
			GetComponent<GUIMapPedestalSelected>().StartRun();
		}
	}
}
