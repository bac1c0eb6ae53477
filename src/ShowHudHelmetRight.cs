/*
 * Trigger zone that shows the helmet HUD for duration (5 by default) whenever a collider enters.
 */
using UnityEngine;

public class ShowHudHelmetRight : MonoBehaviour {

	public float duration = 5f;
	void OnTriggerEnter(Collider other) {
		GUIManager.GetInstance().ShowHelmetHUD(duration);
	}
}
