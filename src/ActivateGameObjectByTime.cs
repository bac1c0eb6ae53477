/*
 * Activates each object in objectsToActivate after the delay at the same index of times, with one
 * coroutine per index started from Start. Start first checks that both arrays are non-empty, that
 * they have equal length and that every delay is positive. On the first failed check it disables
 * the component, so no coroutine starts.
 */
using UnityEngine;
using System.Collections;

public class ActivateGameObjectByTime : MonoBehaviour {
	
	public GameObject[] objectsToActivate;
	public float[] times;
	// Use this for initialization
	void Start () {
		if(objectsToActivate.Length<=0){
			Debug.LogError("ActivateGameObjectByTime component: la lista de objetos está vacía");
			enabled = false;
			return;
		}
		
		if(times.Length<=0){
			Debug.LogError("ActivateGameObjectByTime component: no se ha definido ningún tiempo");
			enabled = false;
			return;
		}
		
		if(objectsToActivate.Length!=times.Length){
			Debug.LogError("ActivateGameObjectByTime component: la lista de objetos y los tiempos no coinciden");
			enabled = false;
			return;
		}
		
		for(int i=0;i<times.Length;i++){
			if(times[i]<=0){
				Debug.LogError("ActivateGameObjectByTime component: el tiempo en posición + " + (i+1) + " no es válido");
				enabled = false;
				return;
			}
		}
		
		for(int i=0;i<times.Length;i++){
			StartCoroutine("ActivateObject", i);
		}
	}
	
	/// <summary>
	/// Waits times[i] seconds in scaled time, then activates objectsToActivate[i]. The shared index
	/// is what pairs each object with its delay.
	/// </summary>
	System.Collections.IEnumerator ActivateObject(int objToActivate){
		yield return new WaitForSeconds(times[objToActivate]);
		objectsToActivate[objToActivate].SetActive(true);
	}
}
