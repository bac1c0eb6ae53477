/*
 * Base for consumable items. When enabled in game, it caches the scene assembler and Forrest's
 * control and calls EquipItem, which sets wearAnItem and registers the item for reset. UnequipItem
 * clears the flag and unregisters it. A reset only clears the flag and asks the items manager to
 * unequip.
 */
using UnityEngine;

public class ItemConsumable : MonoBehaviour, IReset
{
	protected SceneAssembler sceneAssembler;
	protected ForrestControl forrestControl;

	protected virtual void EquipItem ()
	{
		forrestControl.wearAnItem = true;

		sceneAssembler.AddResettableObject (this);
	}
	
	public virtual void UnequipItem ()
	{
        forrestControl.wearAnItem = false;
		
		sceneAssembler.RemoveResettableObject (this);
	}
	
	/// <summary>
	/// Unlike UnequipItem, this leaves the resettable list alone. ForrestReset uses it.
	/// </summary>
	public virtual void UnequipItemNoRemove ()
	{
        forrestControl.wearAnItem = false;
	}
	
	void OnEnable ()
	{
		// Outside the in-game state, enabling neither caches nor equips.
		if (GUIManager.GetInstance ().GetStateInGame ()) {
			if (sceneAssembler == null) {
				sceneAssembler = SceneAssembler.GetInstance ();
			}

			if (!forrestControl) {
				forrestControl = sceneAssembler.GetForrestControlScript ();
			}
	
			EquipItem ();
		}
	}
	
	#region IReset implementation
	
	public void ForrestHide ()
	{}
	
	public void ForrestReset ()
	{
		UnequipItemNoRemove ();
        sceneAssembler.GetItemsManager().UnequipItemSimple();
	}
	
	#endregion
	
}
