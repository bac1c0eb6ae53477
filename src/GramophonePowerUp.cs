/*
 * Power-up whose ApplyPowerUp only logs a coloured message with the object's name.
 */
using UnityEngine;

public class GramophonePowerUp : PowerUp
{
	public GramophonePowerUp()
	{
	}
	
	public override void ApplyPowerUp ()
	{
		Debug.Log("<color=orange>" + name + ": Gramophone Power Up Collected!</color>");
	}
}
