/*
 * A private method sets the PlayWithSparrow trigger on Forrest's animator.
 */
using UnityEngine;

public class Sparrow : MonoBehaviour {
	
	private void AttractForrestAttention() {
		SceneAssembler.GetInstance ().GetForrestAnimator ().SetTrigger ("PlayWithSparrow");
	}
}
