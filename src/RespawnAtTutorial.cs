/*
 * On enable, stops the gesture hint and sets the time scale back to 1. Respawn calls
 * RespawnAt(null) and then asks GUIManager to speed time up.
 */
using UnityEngine;

public class RespawnAtTutorial : MonoBehaviour {

	void OnEnable() {
		GUIManager.GetInstance().StopGestureIndication();
        Time.timeScale = 1;
	}

	public void Respawn() {
		SceneAssembler.GetInstance().GetForrestControlScript().RespawnAt(null);
		GUIManager.GetInstance().SpeedUpTime(0.2f);
		
	}
}
