/*
 * Mutes global audio while this component is enabled, at once or by a per-frame fade, and restores
 * the saved volume on disable if startSoundOnDisable is set.
 */
using UnityEngine;
using System.Collections;

public class FadeOutSound : MonoBehaviour {
	public bool fadeSteptByStep;
	public bool startSoundOnDisable = true;
	
	private float previousVolume;
	private float actualVolume;
	private bool volumeSaved;
	
	public void OnEnable () {
		// Volume is saved only when the listener isn't paused, and OnDisable restores nothing
		// otherwise.
		volumeSaved = !AudioListener.pause;
		if (volumeSaved) {
			previousVolume = AudioListener.volume;
			if (fadeSteptByStep) {
				StartCoroutine("VolumeFadeOff");
			}else{
				AudioListener.volume = 0;
			}
		}
	}
	
	public void OnDisable () {
		if (startSoundOnDisable && volumeSaved) {
			// The fade is stopped first so it can't keep lowering the volume after it is restored.
			StopAllCoroutines();
			AudioListener.volume = previousVolume;
		}
	}
	
	
	IEnumerator VolumeFadeOff() {
		actualVolume = AudioListener.volume;
		while (actualVolume > 0) {
			// Each frame lowers volume by 0.01, so a fade from 1 takes about 100 frames.
			actualVolume -= 0.01f;
			if (actualVolume < 0) actualVolume = 0;
			AudioListener.volume = actualVolume;
			yield return null;
		}
	}
}
