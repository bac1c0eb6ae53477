/*
 * When a collider enters this trigger, sets the player controller's respawn point to respawnPoint.
 */
using UnityEngine;

public class SetRespawnPoint : MonoBehaviour {
	
	public Transform respawnPoint;
	
	void OnTriggerEnter(Collider other) {
		SceneAssembler.GetInstance().GetForrestControlScript().respawnPoint = respawnPoint;
	}
}
