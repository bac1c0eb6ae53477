/*
 * Timed multiplier power-up. When enabled in game, it registers as the active removable power-up
 * and for reset, sets x2TravelDistance, raises the temporal multiplier, shows particles and
 * footsteps, and schedules its removal and countdown sound from GetValue(2). RemoveScorableItem
 * restores the multiplier, keeping the +4 bonus if plus4IsActive, hides the effects, clears the
 * flags and deactivates item 2. Unplanned removal and reset both cancel the pending invokes before
 * ending it.
 */
using UnityEngine;

public class ItemTraveledDistanceX2 : MultiplierPowerUp, IReset
{
	private SceneAssembler sceneAssembler;
	private ForrestControl forrestControl;
	
	public override void OnEnable ()
	{
		// esto lo ponemos aquí, porque cuando reseteamos y desactivamos los powerups, el script sigue activo :S
		if(GUIManager.GetInstance().GetStateInGame())
		{
			SceneAssembler.thereIsAPowerupActive = true;
			SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = this;
			invulnerable = false;
			
			if(sceneAssembler == null)
			{
				sceneAssembler = SceneAssembler.GetInstance();
			}
		
			sceneAssembler.AddResettableObject(this);
			
			if (forrestControl == null) {
				forrestControl = sceneAssembler.GetForrestControlScript ();
			}
			forrestControl.x2TravelDistance = true;
	
			// With plus4 active, the value from GetMultiplierValue(false) is doubled. For example,
			// 5 becomes 10. Otherwise the value from GetMultiplierValue(true) is scaled by
			// multiplier.
			if (forrestControl.plus4IsActive) {
				sceneAssembler.SetMultiplierTemporalValue (sceneAssembler.GetMultiplierValue (false) * 2);
			} else {
				sceneAssembler.SetMultiplierTemporalValue (SceneAssembler.GetInstance ().GetMultiplierValue (true) * multiplier);
			}
			
			GUIManager.GetInstance ().ShowMultiplierParticlesEffect (true);
			
			sceneAssembler.GetEffectsManagerScript().footsteps.SetActive(true);
			
			SoundManager.PlayOneShot (sceneAssembler.GetSoundManagerScript().powerUpHaveANiceDay);
			
			float timeToRemove = sceneAssembler.GetValue (2);
			// Index 2 ties this power-up to GetValue, the counter and DeactivateItem.
			sceneAssembler.GetPowerupCounterManager().RegisterItem (timeToRemove, 2);
			Invoke ("RemoveScorableItem", timeToRemove);
			
			// countdown sound
			Invoke ("PlayCountdownSound", timeToRemove - 2.632f);
		}
	}

	private void PlayCountdownSound ()
	{
		SoundManager.PlayOneShot (sceneAssembler.GetSoundManagerScript().powerupCountdown);
	}
	
	private void RemoveScorableItem ()
	{
		// plus 4 down
		if (forrestControl.plus4IsActive) {
			// Keeps the same +4 that VietnamHelmet applies on top of GetMultiplierValue(true).
			int multiplierPlusFour = sceneAssembler.GetMultiplierValue (true) + 4;
			sceneAssembler.SetMultiplierTemporalValue (multiplierPlusFour);
		} else {
			sceneAssembler.SetMultiplierTemporalValue (SceneAssembler.GetInstance ().GetMultiplierValue (true));
			
		}
		GUIManager.GetInstance ().ShowMultiplierParticlesEffect (false);
		
		sceneAssembler.GetEffectsManagerScript().footsteps.SetActive(false);
		
		sceneAssembler.GetForrestControlScript().x2TravelDistance = false;
		
		// Clearing these lets other power-ups and the canyon act again.
		SceneAssembler.thereIsAPowerupActive = false;
		SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = null;
		
		sceneAssembler.GetItemsManager().DeactivateItem(2);
	}
	
	public override void UnplannedRemoveItem ()
	{
		sceneAssembler.RemoveResettableObject (this);
		// The planned removal and its sound are dropped, so they cannot end a later power-up.
		CancelInvoke ();
		
		RemoveScorableItem();
	}
	
	#region IReset implementation
	
	public void ForrestHide ()
	{}
	
	public void ForrestReset ()
	{
		// Ends the power-up at once. Unlike UnplannedRemoveItem, it does not remove itself from
		// the resettable list.
		if (IsInvoking ()) {
			CancelInvoke ();
		}

		RemoveScorableItem();
	}
	
	#endregion
}
