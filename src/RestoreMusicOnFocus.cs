/*
 * On resume, checks the audio source up to three times one second apart and restarts it the first
 * time it is found stopped; pausing cancels pending checks.
 */
using UnityEngine;
using System.Collections;

public class RestoreMusicOnFocus : MonoBehaviour {
	
	const int maxChecks = 3;
	AudioSource  myAudioSource;
	
	void Start() {
		myAudioSource = audio;	
	}

	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus) {
			if(myAudioSource) {
				StartCoroutine("CheckAudioSourcePlayingStatus");	
			} 
		} else {
			StopAllCoroutines();	
		}
	}
	
	IEnumerator CheckAudioSourcePlayingStatus() {
		
		int actualChecks = 0;
		while(actualChecks < maxChecks) {
			yield return new WaitForSeconds(1f);
			if(!myAudioSource.isPlaying) {
				myAudioSource.Play();
				break;
			}
			actualChecks++;
		}
	}
}
