/*
 * Asks SceneAssembler to update the multiplier whenever this object is enabled, except the first
 * time.
 */
using UnityEngine;

public class RefreshMultiplierOnEnable : MonoBehaviour {
	private SceneAssembler sceneAssembler;

	private bool firsTime = true;

	private void OnEnable () {
		if (firsTime) {
			firsTime = false;
			return;
		}
		if (sceneAssembler == null) {
			sceneAssembler = SceneAssembler.GetInstance ();
		}
		sceneAssembler.UpdateMultiplier ();
	}
}
