/*
 * Schedules each clip on the Sound-tagged object's audio source at its own delay from Start, so
 * clips can overlap; playTimes sets the count and audioClips needs at least as many entries.
 */
using UnityEngine;
using System.Collections;

public class Tutorial2BrokenLegs : MonoBehaviour {
	
	public AudioClip[] audioClips;
	
	public float[] playTimes;
	
	private AudioSource audioSource;
	
	void Start() {
		GameObject soundEmiter = GameObject.FindWithTag("Sound");
		if(soundEmiter != null){
			audioSource = soundEmiter.audio;
			
			if(audioSource != null){
				for(int i=0; i< playTimes.Length; i++) {
					StartCoroutine("PlayAudioClip", i);
				}
			}else{
				Debug.Log("<color=orange>audioSource es nulo (es normal si se esta cargando la cutscene4 directamente (sin venir de la uno)</color>");
			}
		}
	}
	
	IEnumerator PlayAudioClip(int clipOrder) {
		yield return new WaitForSeconds(playTimes[clipOrder]);
		audioSource.PlayOneShot(audioClips[clipOrder]);
	}
}
