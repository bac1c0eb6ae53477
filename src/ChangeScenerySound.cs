/*
 * On trigger entry, switches the clip to the one for the current scenery; the static lastScenery
 * starting at -1000 makes the first entry always switch, and negative sceneries use index 0.
 */
using UnityEngine;

public class ChangeScenerySound : MonoBehaviour {

	
	private string[] soundsNames = {"Fx_interferences", "Music_Route66_1", "Music_Alabama_1"};
	
	private static int lastScenery = -1000;
	
	protected void OnTriggerEnter() {
		SoundManager soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
		int scenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);
		if(scenery != lastScenery) {
			lastScenery = scenery;
			if(scenery<0) {
				scenery = 0;
			} 
			
			soundManager.ChangeClip(soundsNames[scenery]);
		}
	}
}
