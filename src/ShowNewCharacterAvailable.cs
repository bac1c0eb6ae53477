/*
 * Deactivates its object on enable once the new character has been seen.
 */
using UnityEngine;

public class ShowNewCharacterAvailable : MonoBehaviour {

	void OnEnable () {
		if (SceneAssembler.GetInstance().GetNewCharacterSeen()){
			gameObject.SetActive(false);
		}
	}
}
