/*
 * Plays or stops a group of named audio objects under the parent set according to a per-index
 * on/off table. The names are looked up once and cached, and a negative index stops them all.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnableSoundGeneric : ForrestSetFilterAction{
	public string[] nameSounds;
	public bool[] enableSounds;

	List<GameObject> sounds = new List<GameObject>();
	public override void Action(int index){
		ForrestSetFilter parent = GetSet();
		if(nameSounds != null){
			// The lookup runs again on every call while none of the names is found, because the
			// cache stays empty.
			if(sounds.Count <= 0){
				foreach (string soundName in nameSounds) {
					GameObject audioGO = ObjectFinder.FindGameObject(parent.gameObject, soundName, true);
					if( audioGO != null ){
						sounds.Add(audioGO);
					}
				}
			}
			if(enableSounds.Length > index && index >= 0){
				foreach (GameObject particleSystemSearch in sounds) {
					bool enabled = enableSounds[index];
					if(enabled){
						particleSystemSearch.audio.Play();
					}
					else{
						particleSystemSearch.audio.Stop();
					}
				}
			}
			else if(index < 0){
				foreach (GameObject particleSystemSearch in sounds) {
					particleSystemSearch.audio.Stop();
				}
			}
			else{
				Debug.Log(enableSounds.Length+" --> enableParticles.LengthERROR index "+index);
			}
		}
	}

}
