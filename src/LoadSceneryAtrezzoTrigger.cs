using UnityEngine;
 
public class LoadSceneryAtrezzoTrigger : MonoBehaviour {
    /// <summary>
    /// Load the midtown NY atrezzo.
    /// </summary>
    private void OnTriggerEnter () {
		// Loads the football props when the trigger is entered.
		SceneAssembler.GetInstance().LoadFootballAtrezzo();
	}
}
