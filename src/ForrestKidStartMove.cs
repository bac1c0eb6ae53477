/*
 * After timeToStartRun seconds, enables the kid's movement and the instructions manager, then
 * removes itself so this happens once.
 */
using UnityEngine;

public class ForrestKidStartMove : MonoBehaviour {
	
	public InstructionsManager instructionsManager;
	public float timeToStartRun = 5.6f;
	
	void Reset() {
		timeToStartRun = 5.6f;
	}
	
	void Start () {
		Invoke("RunForrestRun", timeToStartRun);
	}
	
	void RunForrestRun() {
		GetComponent<ForrestKidSimpleMove>().enabled = true;
		instructionsManager.enabled = true;
		Destroy(this);
	}
}
