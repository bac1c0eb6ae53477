/*
 * Each time the object is enabled, plays one clip from sounds through SoundManager, picked at
 * random when there are several, either at once or after delayTime seconds.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour {
	public AudioClip[] sounds;
	public float delayTime = 0;
	
	void Start () {
		if ( sounds.Length == 0 ) {
			Debug.Log(this.name + " - PlaySoundOnTrigger component: sounds is empty");
			enabled = false;
		}
	}
	
	protected void OnEnable () {
		if( delayTime == 0 ) {
			PlaySound();
		}
		else {
			// Invoke finds the method by its name string, so renaming PlaySound would silently
			// stop delayed playback.
			Invoke("PlaySound",delayTime);
		}
	}
	
	public void PlaySound () {
		if ( sounds.Length == 1 ) {
			SoundManager.PlayOneShot(sounds[0]);
		}
		else if ( sounds.Length > 1 ) {
			SoundManager.PlayOneShot(sounds[Random.Range(0,sounds.Length)]);
		}
	}
}
