/*
 * Outside map mode, plays on trigger entry an interference clip whose suffix is picked at random
 * from 1 to 6.
 */
using UnityEngine;

public class PlayAnInterferenceSound : MonoBehaviour {
	private void OnTriggerEnter () {
		if(!MapLevelManager.Instance.modeMap){
			SceneAssembler.GetInstance().GetSoundManagerScript().PlayAnInterferenceSound("fx_interferenciaMusic_"+Random.Range(1,7).ToString());
		}
	}
}
