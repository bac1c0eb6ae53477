/*
 * On Start, asks the TutorialSound on the Sound-tagged object to crossfade to tutorial2Music.
 */
using UnityEngine;

public class ChangeSoundTutorial2 : MonoBehaviour {

	public AudioClip tutorial2Music;
	
	// Use this for initialization
	void Start () {
		GameObject.FindWithTag("Sound").GetComponent<TutorialSound>().StartCrossfade(tutorial2Music);
	}
}
