/*
 * Finds the child named Sparrow and registers its Animator with the SceneAssembler during Awake.
 */
using UnityEngine;

public class InitSparrowAnimator : MonoBehaviour {
		
	void Awake() {
		GameObject sparrowGameObject = ObjectFinder.FindInChild("Sparrow",gameObject);
		SceneAssembler.GetInstance().SetSparrowAnimator(sparrowGameObject.GetComponent<Animator>());
	}
	
}
