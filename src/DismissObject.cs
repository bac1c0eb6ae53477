/*
 * Dismiss deactivates each GameObject listed in objectsToDismiss; every entry must be non-null.
 */
using UnityEngine;

public class DismissObject : MonoBehaviour {

	public GameObject[] objectsToDismiss;
	
	public float time;
	
	public void OnEnable ()
	{
	}
	
	public void Dismiss ()
	{
		foreach (GameObject go in objectsToDismiss) 
		{
			go.SetActive(false);	
		}
	}
}
