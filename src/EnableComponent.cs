/*
 * Enables this object's BoxCollider if it has one; otherwise it does nothing.
 */
using UnityEngine;

public class EnableComponent : MonoBehaviour {
	public void EnableBoxCollider (){
		BoxCollider bC = GetComponent<BoxCollider>();
		if (bC != null){
			bC.enabled = true;
		}
	}
}
