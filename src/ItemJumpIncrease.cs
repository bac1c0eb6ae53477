/*
 * Raises jumpHeight by a fraction while equipped and divides it back on unequip.
 */
using UnityEngine;

public class ItemJumpIncrease : ItemConsumable
{
	[Range (0.1f, 2f)]
	public float jumpIncrease = 0.5f;

	void Reset ()
	{
		jumpIncrease = 0.5f;
	}
	
	protected override void EquipItem ()
	{
		base.EquipItem ();
		// With jumpHeight 10 and jumpIncrease 0.5, equipping gives 15, and unequipping gives 15 /
		// 1.5 = 10.
		forrestControl.jumpHeight += forrestControl.jumpHeight * jumpIncrease;
	}

	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		//undo jump increase
		forrestControl.jumpHeight = forrestControl.jumpHeight / (1f + jumpIncrease);
	}
}
