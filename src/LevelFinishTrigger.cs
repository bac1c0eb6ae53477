/*
 * Finishes the current map level when any collider enters this trigger.
 */
using UnityEngine;

public class LevelFinishTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		MapLevelManager.Instance.FinishLevel();
	}
}
