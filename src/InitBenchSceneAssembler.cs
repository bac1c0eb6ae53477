/*
 * Registers this game object with the SceneAssembler as the bench during Awake.
 */
using UnityEngine;

public class InitBenchSceneAssembler : MonoBehaviour {
		
	void Awake() {
		SceneAssembler.GetInstance().SetBench(base.gameObject);
	}
	
}
