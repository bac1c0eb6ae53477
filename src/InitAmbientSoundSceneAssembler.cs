/*
 * Registers this object's audio source as the ambient sound, which SoundManager.Start reads back.
 */
using UnityEngine;

public class InitAmbientSoundSceneAssembler : MonoBehaviour {
		
	void Awake() {
		SceneAssembler.GetInstance().SetAmbientSound(base.audio);
	}
	
}
