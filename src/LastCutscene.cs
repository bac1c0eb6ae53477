/*
 * Schedules the closing cutscene from Start. It plays the footsteps clip on the Sound-tagged
 * object and the kids clip 0.25 s later, fades the logo in at timeToShowLogo and starts the sound
 * fade-out four seconds before timeToChangeScene. At timeToChangeScene it destroys the sound
 * object and loads the gameplay scene. The tutorial is marked complete in Start.
 */
using UnityEngine;

public class LastCutscene : MonoBehaviour {
	
	public float timeToShowLogo = 8.5f;
	public float timeToChangeScene = 16.5f;
	public GameObject logo;

	public AudioClip pasosForrest;
	public AudioClip bicisKids;
	
	GameObject sound;
	
	void Reset() {
		timeToShowLogo = 8.5f;
		timeToChangeScene = 16.5f;
	}
	
	void Start() {
		Invoke( "ShowGUI", timeToShowLogo );
		Invoke( "StartSoundFadeOut", timeToChangeScene - 4 );
		Invoke( "ChangeScene", timeToChangeScene );
		sound = GameObject.FindGameObjectWithTag(Constants.TAG_SOUND);
		if(sound != null){
			
			sound.audio.PlayOneShot(pasosForrest);
			Invoke( "KidsSound", 0.25f);
		}
		PlayerSaveGame.GetInstance().SetTutorialComplete(true);
	}
	
	void KidsSound(){
		sound.audio.PlayOneShot(bicisKids);
	}
	
	void ShowGUI() {
		TweenAlpha.Begin(logo, 2.0f, 1.0f);
	}
	
	void StartSoundFadeOut() {
		sound.GetComponent<TutorialSound>().StartFadeOut(1.0f);
	}
	
	
	void ChangeScene() {
		if (sound==null){
			sound = GameObject.FindGameObjectWithTag(Constants.TAG_SOUND);
		}
		Destroy(sound);
		Application.LoadLevel((int) Constants.Scenes.SCENE_GAME_PLAY);
	}
	
}
