/*
 * Plays audioClip once through the scene's sound manager, time seconds after Start.
 */
using UnityEngine;

public class ChangeSoundByTime : MonoBehaviour {

	public float time;
	public AudioClip audioClip;
	
	void Start () {
		Invoke("PlaySound", time);
	}
	
	public void PlaySound() {
		SoundManager soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
		soundManager.Play(audioClip, false);
	}
}
