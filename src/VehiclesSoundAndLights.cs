/*
 * Plays the base trigger sound and shows the lights for two seconds, but only when the entering
 * collider is at or behind this object on z.
 */
using UnityEngine;

public class VehiclesSoundAndLights : PlaySoundOnTrigger {
	public GameObject lights;
	
	protected override void OnTriggerEnter(Collider col){
		if(col.transform.position.z <= transform.position.z){
			base.OnTriggerEnter(col);
			lights.SetActive(true);
			Invoke("TurnOffLights",2);
		}
	}
	
     private void TurnOffLights(){
		 lights.SetActive(false);
	 }
}
