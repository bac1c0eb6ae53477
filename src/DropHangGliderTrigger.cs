using UnityEngine;

/*
 * always, we make these triggers different from others, 
 * because they are expected to have low frequency and than 
 * we want to avoid extra checks in performance critical stuff
 */
public class DropHangGliderTrigger : MonoBehaviour {
	/// <summary>
	/// Removes the active removable power-up, but only while the control script reports the glider
	/// flag set. Otherwise entering the zone does nothing.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		RemovablePowerUp forrestHangGlider = SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive;
		if(forrestHangGlider != null 
		   && SceneAssembler.GetInstance().GetForrestControlScript().hangGlider){
			forrestHangGlider.UnplannedRemoveItem();
		}
	}
}
