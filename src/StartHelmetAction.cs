/*
 * Equips a helmet only when the character is not already wearing an item and at least one
 * consumable helmet is stored.
 */
using UnityEngine;

public class StartHelmetAction : MonoBehaviour {

	public void ShowItem(){
		
		ItemsManager newItemsManager = SceneAssembler.GetInstance ().GetItemsManager();
		ForrestControl forrestControlScript = SceneAssembler.GetInstance ().GetForrestControlScript ();
		if(!forrestControlScript.wearAnItem && ((IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData (GlobalItemManager.DB_ID_NUMBER_OF_HELMETS_CONSUMABLE)).GetAmount() > 0){
			newItemsManager.EquipItem ();
		}
	}
}
