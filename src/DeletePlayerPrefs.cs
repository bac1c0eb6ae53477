/*
 * Draws an on-screen button that deletes every PlayerPrefs key when pressed.
 */
using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour {
	

	void OnGUI(){
		if(GUI.Button(new Rect(10, 10, 140, 70), "DELETE PP")){
			RemovePlayerPrefs();
		}
	}
	
	private void RemovePlayerPrefs(){
		PlayerPrefs.DeleteAll();
	}
}
