/*
 * Adds nothing to the base class, so its ApplyPowerUp only logs the object's name.
 */
using UnityEngine;

public class SnailSignPowerUp : PowerUp
{
	public SnailSignPowerUp()
	{
	}
}
