/*
 * Activates the listed objects one at a time, optionally with their direct children, at a fixed
 * interval, starting again from the first each time the component is enabled.
 */
using UnityEngine;

/// <summary>
/// Clase que permite reproducir varios GameObject activándolos en un intervalo dado
/// </summary>
public class EnableInTime : MonoBehaviour {
	
	public GameObject[] gameObjectToEnable;
	public bool activateChildren;
	public float differenceTimeToShowGameObject;
	private int index;
	
	public void OnEnable() {
		index = 0;
		ActiveGameObjects();
	}
	
	public void ActiveGameObjects() {
		if(index < gameObjectToEnable.Length) {
			GameObject go = gameObjectToEnable[index];
			go.SetActive(true);
			if(activateChildren) {
				foreach(Transform goc in go.transform) {
					goc.gameObject.SetActive(true);
				}
			}
			// Rescheduling itself forms a chain: with three objects and 0.5 s spacing they appear
			// at 0, 0.5 and 1 s.
			Invoke("ActiveGameObjects", differenceTimeToShowGameObject);
		}
		index++;
	}
}
