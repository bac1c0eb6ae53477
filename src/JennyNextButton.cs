/*
 * Button handler that asks GUIManager to advance the queued Jenny dialog text.
 */
using UnityEngine;

public class JennyNextButton : MonoBehaviour {

	public void ShowNext () {
		GUIManager.GetInstance().ShowNextJennyText();
	}
}
