/*
 * Equipping sets itemPlusTwoLives and raises lives of 1 or fewer to 2. Unequipping clears the flag
 * and lowers lives from exactly 2 to 1.
 */
using UnityEngine;

public class ItemPlusTwoLives : ItemConsumable
{
	protected override void EquipItem ()
	{
		base.EquipItem ();
		
		forrestControl.itemPlusTwoLives = true;
		
		if (forrestControl.lives <= 1) {
			forrestControl.lives = 2;
		}
	}

	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		forrestControl.itemPlusTwoLives = false;
		
		if (forrestControl.lives == 2) {
			forrestControl.lives = 1;
		}
	}

}
