/*
 * Any collider entering this trigger unloads the football atrezzo.
 */
using UnityEngine;

public class UnloadSceneryAtrezzoTrigger : MonoBehaviour
{
	
	void OnTriggerEnter()
	{
		SceneAssembler.GetInstance().UnLoadFootballAtrezzo();
	}
}
