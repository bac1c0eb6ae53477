/*
 * Adds 4 to the temporal multiplier while equipped, and only if plus4 is not already active, then
 * restores the base on unequip.
 */
using UnityEngine;

public class VietnamHelmet : ItemConsumable
{
	protected override void EquipItem ()
	{
		base.EquipItem ();

		// The flag guard keeps a second +4 from stacking, and keeps unequip from removing a bonus
		// it did not add.
		if (!forrestControl.plus4IsActive) {
			forrestControl.plus4IsActive = true;
			
			sceneAssembler.SetMultiplierTemporalValue (sceneAssembler.GetMultiplierValue (true) + 4);

			GUIManager.GetInstance ().ShowMultiplierParticlesEffect (true);
		}
	}

	public override void UnequipItem ()
	{
		base.UnequipItem ();

		if (forrestControl.plus4IsActive) {
			forrestControl.plus4IsActive = false;

			sceneAssembler.SetMultiplierTemporalValue (sceneAssembler.GetMultiplierValue (true));
	
			GUIManager.GetInstance ().ShowMultiplierParticlesEffect (false);
		}
	}
}
