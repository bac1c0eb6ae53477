/*
 * Plays the assigned clip once through SoundManager whenever another object calls PlayOnClick.
 */
using UnityEngine;

public class PlaySoundOnClick : MonoBehaviour {
	public AudioClip clip;
	
	public void PlayOnClick() {
		SoundManager.PlayOneShot(clip);
	}
}
