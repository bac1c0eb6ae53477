/*
 * After ChangeClip is called, cross-fades the attached AudioSource to a clip chosen by the current
 * scenery index. FixedUpdate lowers the volume from its Start value to zero at one unit per
 * second, then plays the clip named in soundsNames for that scenery. It then raises the volume
 * back to the original and removes this component.
 */
using UnityEngine;

public class ChangeBetweenAudioClips : MonoBehaviour {

	AudioSource myAudio;
	bool change = false;
	bool decrease = true;
	float steps = 0;
	float originalVolume = 0;
	
	string[] soundsNames = {"Fx_interferences", "Music_Route66_1", "Music_Alabama_1"};
	
	void Awake () {
		myAudio = audio;
		if (myAudio == null) {
			Debug.LogWarning(name + " - "+ this.GetType().ToString() + " component: myAudio is null");
			enabled = false;
		}
	}
	
	void Start () {
		originalVolume = myAudio.volume;
	}
	
	void FixedUpdate (){
		if (change){
			// The clamp makes steps land exactly on originalVolume, so the == checks below fire.
			// For example, a volume of 0.5 fades out in 0.5 s.
			steps = Mathf.Clamp(steps + Time.fixedDeltaTime,0,originalVolume);
			if (decrease){
				myAudio.volume = originalVolume - steps;
				if (steps == originalVolume) {
					int actualScenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);

					// A negative scenery index falls back to the first name in soundsNames.
					if(actualScenery < 0){
						actualScenery = 0;
					}

					myAudio.clip = SceneAssembler.GetInstance().GetSoundManagerScript().GetAudioClipByName(soundsNames[actualScenery]);
					myAudio.Play();
					decrease = false;
					steps = 0;
				}
			}
			else{
				myAudio.volume = steps;
				if (steps == originalVolume){
					Destroy(this);
				}	
			}
		}
	}
	
	public void ChangeClip() {
		change = true;
	}
}
