/*
 * While equipped, it pauses the level manager and multiplies forward speed, then restores both on
 * unequip.
 */
using UnityEngine;

public class ItemSpeedIncrease : ItemConsumable
{
	private LevelManager levelManager;
	private float originalSpeed;
	[Range (1f, 10f)]
	public float speedIncreasePercent = 2f;

	void Reset ()
	{
		speedIncreasePercent = 2f;
	}
	
	protected override void EquipItem ()
	{
		base.EquipItem ();

		if (levelManager == null) {
			levelManager = sceneAssembler.GetLevelManagerScript ();
		}
		// Kept disabled so it does not change speed while the item is active.
		levelManager.enabled = false;
			
		// Unequip restores this stored value rather than dividing, so with speed 10 and
		// speedIncreasePercent 2 it goes to 20 and back to 10.
		originalSpeed = forrestControl.velocityVector.z;
		forrestControl.SetVelocityZ(forrestControl.velocityVector.z * speedIncreasePercent);
	}


	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		forrestControl.SetVelocityZ(originalSpeed);
		
		sceneAssembler.GetLevelManagerScript ().enabled = true;
	}
}
