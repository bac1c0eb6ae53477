/*
 * On trigger entry, asks the sound manager to play the football tunnel ambience.
 */
using UnityEngine;
 
public class PlayFootballTunnelAmbientSound : MonoBehaviour {
	private void OnTriggerEnter () {
		SceneAssembler.GetInstance().GetSoundManagerScript().PlayFootballTunnelAmbientSound();
	}
}
