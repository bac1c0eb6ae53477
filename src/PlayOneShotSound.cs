/*
 * On trigger entry, plays the sound named soundName through the scene's sound manager.
 */
using UnityEngine;

public class PlayOneShotSound : MonoBehaviour {

	public string soundName;

	protected void OnTriggerEnter() {
		SoundManager soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
		soundManager.Play(soundName, false);
	}
}
