using UnityEngine;

public class X2TraveledDistancePowerUp : PowerUp
{

	public X2TraveledDistancePowerUp()
	{
	}

	/// <summary>
	/// Collect the X2 Traveled Distance Power Up
	/// </summary>
	public override void ApplyPowerUp ()
	{
		// Fixed local placement for the x2 item, turned 180 degrees about Y.
		SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int) ItemsManager.ItemType.x2_traveled_distance, new Vector3(0f,0.2f,0f), new Vector3(0,180,0));
	}
}
