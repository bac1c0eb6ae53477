/*
 * On click, deactivates every object in objectsToDismiss; subclasses extend OnClick to add their
 * own behaviour.
 */
using UnityEngine;

public class DismissOnClick : MonoBehaviour {

	public GameObject[] objectsToDismiss;
	
	public virtual void OnClick() {
		foreach (GameObject item in objectsToDismiss) {
			item.SetActive(false);
		}
	}
}
