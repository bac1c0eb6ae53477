using UnityEngine;

public class ShrimpNetPowerUp : PowerUp
{
	public ShrimpNetPowerUp()
	{
	}

	/// <summary>
	/// Collect the Shrim Net Power Up
	/// </summary>
	public override void ApplyPowerUp ()
	{
		// Fixed local offset and Euler angles for the net on the character.
		SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int) ItemsManager.ItemType.shrimp_net, new Vector3(0.1753896f,-0.07547991f,-0.606135f), new Vector3(9.71004f,-87.02618f,-65.95444f));

	}
}
