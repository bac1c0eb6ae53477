/*
 * Its ApplyPowerUp activates the lawn mower item with no position or rotation arguments.
 */
using UnityEngine;

public class LawnMowerPowerUp : PowerUp
{
	public LawnMowerPowerUp()
	{
	}
	
	public override void ApplyPowerUp ()
	{
        SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int) ItemsManager.ItemType.lawn_mower);
	}
}
