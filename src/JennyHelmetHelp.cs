/*
 * On trigger entry, slows time and shows the helmets help text.
 */
using UnityEngine;

public class JennyHelmetHelp : MonoBehaviour {

	void OnTriggerEnter() {
		GUIManager guiManager = GUIManager.GetInstance();
		guiManager.SlowDownTime(0, 0.3f);
		guiManager.AddJennyText(Localization.Get("jenny_helmets_help"));
	}
}
