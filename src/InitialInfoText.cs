/*
 * Intro screen that waits for the first left mouse press, then after delayTransition seconds
 * starts the main camera's audio and the ambience sound and destroys its own object. Awake
 * disables the component when the main camera lacks InitialTransition, and clicks are then
 * ignored.
 */
using UnityEngine;

public class InitialInfoText : MonoBehaviour {
	public AudioSource ambienceSound;
	[Range(0.1f, 1f)]
	public float delayTransition = 0.3f;
	
	InitialTransition initialTransitionScript;
	
	bool onlyOnce = false;
	void Awake(){
		initialTransitionScript = Camera.main.GetComponent<InitialTransition>();
		if(initialTransitionScript == null){
			Debug.LogError("InitialInfoText: initialTransitionScript is not assigned. Is component attached to main camera?");
			enabled = false;
		}
	}
	void Reset(){
		delayTransition = 0.3f;
	}
	void Update () {
		if ( Input.GetMouseButtonDown(0) ){
			
			if (onlyOnce) {
				return;
			}
			
			onlyOnce = true;
			this.Invoke("ShowSittingForrest", delayTransition);
		}
	}
	
	void ShowSittingForrest(){
		Camera.main.audio.Play();
		ambienceSound.Play();
		Destroy(this.gameObject);
	}
}
