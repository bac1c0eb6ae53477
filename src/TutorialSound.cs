using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a schedule of one-shot clips on its own AudioSource and can crossfade to a new music clip.
/// It stays alive across scene loads.
/// </summary>
public class TutorialSound : MonoBehaviour {

	/// <summary>
	///	Lista de los clips de audio a lanzar.
	/// </summary>
	public AudioClip[] audioClips;
	
	/// <summary>
	/// Tiempos de reproducción de cada clip de audio. Debe coincidir
	/// con el número de clips. Cada elemento es el número de segundos
	/// que deben pasar hasta reproducir el elemento X de la lista.
	/// </summary>
	public float[] playTimes; 
	
	/// <summary>
	/// Sonido de los pasos al acercarse al bosque
	/// </summary>
	public AudioClip pasosForrestCerca; 
	
	#region Atributos privados
	private AudioSource myAudio;
	#endregion
	
	void Start () {
		myAudio = audio;
		if(myAudio == null)	{
			Debug.LogError("TutorialSound component: myAudio is null");
			this.enabled = false;
			return;
		}
		
		// Any failed check disables the component and schedules nothing.
		if(audioClips.Length <= 0) {
			Debug.LogError("TutorialSound component: la lista de audio clips está vacía");
			this.enabled = false;
			return;
		}
		
		if(playTimes.Length <= 0){
			Debug.LogError("TutorialSound component: no se han definido tiempos de reproducción");
			this.enabled = false;
			return;
		}
		
		if(audioClips.Length != playTimes.Length){
			Debug.LogError("TutorialSound component: el número de audios clips y tiempos de reproducción no coinciden");
			this.enabled = false;
			return;
		}
		
		
		// Como mínimo no vamos a aceptar tiempos de cero porque dan problemas
		// en el motor. Para reproducir un clip al arrancar no hay más que poner
		// awake = true en el inspector
		int index = 0;
		int length = playTimes.Length;
		while(index < length)	{
			if(playTimes[index] <= 0) {
				Debug.LogError("TutorialSound component: el tiempo de inicio en posición + " + (index+1) + " no es válido");
				this.enabled = false;
				return;
			}
			++index;
		}
		// Kept across scene loads only after all checks pass, so the scheduled clips keep playing
		// and later scenes can find this object by its "Sound" tag.
		DontDestroyOnLoad(gameObject);
		
		// Tenemos que arrancar la corrutina por separado para cada uno de los
		// clips, así no hay que tener en cuenta el tiempo que lleve reprodución
		// el clip anterior.
		index = 0;
		length = playTimes.Length;
		while(index < length)	{
			// Each index gets its own coroutine, so clip 2 with time 5 plays 5 seconds after
			// Start, however long clip 1 lasts.
			StartCoroutine("PlayScheduled", index);				
			++index;
		}		
	}
		
	IEnumerator PlayScheduled(int soundToPlay) {
		yield return new WaitForSeconds(playTimes[soundToPlay]);
		myAudio.PlayOneShot(audioClips[soundToPlay]);		
	}
	
		
	public void StartFadeOut(float fadeSpeed) {
		StartCoroutine("FadeOut", fadeSpeed);
	}
	
	/// <summary>
	/// Never ends by itself. Each frame closes a deltaTime*fadeSpeed share of the remaining volume,
	/// so volume approaches zero but never reaches it exactly.
	/// </summary>
	IEnumerator FadeOut(float fadeSpeed) {
		while(true) {			
			myAudio.volume = Mathf.Lerp(myAudio.volume, 0, Time.deltaTime*fadeSpeed);
			yield return null;
		}
	}
	
	public void StartCrossfade(AudioClip newClip) {
		StartCoroutine("Crossfade", newClip);
	}
	
	/// <summary>
	/// The rate is deltaTime*2. At 60 fps each frame closes about 3.3% of the gap, so going from 1
	/// down to 0.05 takes about 88 frames, roughly 1.5 seconds.
	/// </summary>
	IEnumerator Crossfade(AudioClip newClip) {
		
		while(true) {
			myAudio.volume = Mathf.Lerp(myAudio.volume, 0, Time.deltaTime*2);		
			if(myAudio.volume < 0.05f) {
				break;
			}
			yield return null;
		}
		
		
		// The clip is swapped only once the volume is below 0.05, so the cut is barely audible.
		myAudio.clip = newClip;
		myAudio.Play();
		
		//Sonido de pasos al acercarse al bosque
		myAudio.PlayOneShot(pasosForrestCerca);
						
		
		while(true) {			
			myAudio.volume = Mathf.Lerp(myAudio.volume, 1, Time.deltaTime*2);
			if(myAudio.volume > 0.95f) {
				// Snaps to full volume because the Lerp alone would never reach 1.
				myAudio.volume = 1;
				break;
			}
			yield return null;
		}
		
	}	
	
		
}
