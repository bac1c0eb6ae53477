/*
 * Holds an inspector flag, canFall; its trigger handler does nothing.
 */
using UnityEngine;

public class ForrestCanFall : MonoBehaviour {
	
	public bool canFall;
	
	private void OnTriggerEnter(){
	}
}
