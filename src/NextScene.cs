/*
 * Loads the scene named sceneName timeInSeconds after Start, through Invoke.
 */
using UnityEngine;

public class NextScene : MonoBehaviour {
	
	public float timeInSeconds;
	public string sceneName;
	
	void Start() {
		Invoke("ChangeScene", timeInSeconds);
	}
	
	void ChangeScene() {
		Application.LoadLevel(sceneName);
	}
}
