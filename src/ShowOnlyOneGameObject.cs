/*
 * Activates listed objects whose name exactly equals the given one and deactivates the rest, so no
 * match hides them all.
 */
using UnityEngine;

public class ShowOnlyOneGameObject : MonoBehaviour {
	public GameObject[] objectsToShow;
	
	public void ShowOnlyOne(string gameObjectName) {
		foreach (GameObject item in objectsToShow) {
			if(item.name.Equals(gameObjectName)) {
				item.SetActive(true);
			}else{
				item.SetActive(false);
			}
		}
	}
}
