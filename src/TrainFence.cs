/*
 * Plays trainAnimation when a trigger enters, unless the transform from GetForrestTransform is no
 * farther than 20 units past the z of the last play.
 */
using UnityEngine;

public class TrainFence : MonoBehaviour {
	public Animation trainAnimation;
	static float lastZ = -100;
	
	void OnTriggerEnter (Collider col) {
		float tempPosZ = SceneAssembler.GetInstance().GetForrestTransform().position.z;
		if(tempPosZ > lastZ) {
			// lastZ is static and shared by every fence; a play at z 50 blocks all fences until z
			// passes 70.
			lastZ = tempPosZ + 20f;
			trainAnimation.Play();
		}
		else {
			return;
		}
	}
}
