/*
 * Timed hang glider power-up. When enabled in game, it marks itself as the active removable
 * power-up, makes Forrest take the glider, registers for reset, and schedules animation changes, a
 * countdown sound and its own removal from GetValue(4). While it runs, it spawns coin sets ahead
 * of Forrest. RemoveItem ends the power-up on its timer, on an unplanned removal or on a reset. It
 * cancels all invokes, drops the glider, stops the loop sound, clears the global power-up flags
 * and hides every spawned coin set.
 */
using UnityEngine;
using System.Collections.Generic;

public class HangGlider : RemovablePowerUp, IReset {

	public ForrestSetFilter coinsToInvoke;
	
	private SceneAssembler sceneAssembler;
	private ForrestControl forrestControl;
	private Animation myAnimation;
	private Transform forrestTransform;
	
	private List<ForrestSetFilter> instantiatedCoins = new List<ForrestSetFilter> ();
	private Vector3 coinPosition = Vector3.zero;
	private bool fromReset;

	public override void OnEnable ()
	{
		// Enabling outside the in-game state does nothing.
		if(GUIManager.GetInstance().GetStateInGame())
		{
			SceneAssembler.thereIsAPowerupActive = true;
			SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = this;
			invulnerable = true;
			
			if(sceneAssembler == null)
			{
				sceneAssembler = SceneAssembler.GetInstance();
			}
			
			if(forrestControl == null)
			{
				forrestControl = sceneAssembler.GetForrestControlScript();
			}
			forrestControl.TakeHangGlider();
			
			sceneAssembler.AddResettableObject(this);
			
			// The wind effect appears at Forrest's position and is destroyed after 3 seconds.
			Destroy(Instantiate(sceneAssembler.GetEffectsManagerScript().windUp, sceneAssembler.GetForrestTransform().position, Quaternion.Euler (new Vector3 (-90, 0, 0))), 3f);
	
			if (myAnimation == null) {
				myAnimation = animation;
			}
			
			AnimatedResettableObject.ResetDefaultAnimation ("broken", myAnimation);
			myAnimation.Play ();
			
			sceneAssembler.GetSoundManagerScript().PlayLoopSound (sceneAssembler.GetSoundManagerScript().powerUpHangGlider);
			
			// With timeToRemove 10: countdown at 7.368 s, breaking at 7.5 s, broken at 9.35 s,
			// removal at 10 s, and coin sets at 2.7 s and then every 2.3 s.
			float timeToRemove = sceneAssembler.GetValue (4);
			sceneAssembler.GetPowerupCounterManager().RegisterItem (timeToRemove, 4);
			Invoke ("ChangeAnimation1", timeToRemove * 0.75f);
			Invoke ("ChangeAnimation2", timeToRemove - 0.65f);
			Invoke ("RemoveItem", timeToRemove);
			InvokeRepeating ("CreateCoins", 2.7f, 2.3f);
			
			
			Invoke ("PlayCountdownSound", timeToRemove - 2.632f);
			
			if (forrestTransform == null) {
				forrestTransform = sceneAssembler.GetForrestTransform ();
			}
		}
	}
	
	
	private void PlayCountdownSound ()
	{
		SoundManager.PlayOneShot (sceneAssembler.GetSoundManagerScript().powerupCountdown);
	}
	
	private void ChangeAnimation1 ()
	{
		myAnimation.CrossFade ("breaking", 0.1f);
	}
	
	private void ChangeAnimation2 ()
	{
		myAnimation.CrossFade ("broken", 0.1f);
	}
	
	private void CreateCoins ()
	{
		coinPosition = forrestTransform.position;
		// Random.Range with ints excludes 3, so x is lane 0, 3 or 6. z starts 12 to 22 ahead,
		// depending on the speed relation, and the three sets are 7.5 apart.
		coinPosition.x = Random.Range (0, 3) * 3f;
		coinPosition.y -= 0.8f;
		
		coinPosition.z += 12f + 10f * sceneAssembler.GetForrestControlScript().GetSpeedRelation01();
		instantiatedCoins.Add (Instantiate (coinsToInvoke, coinPosition, Quaternion.identity) as ForrestSetFilter);
		
		coinPosition.z += 7.5f;
		instantiatedCoins.Add (Instantiate (coinsToInvoke, coinPosition, Quaternion.identity) as ForrestSetFilter);
		
		coinPosition.z += 7.5f;
		instantiatedCoins.Add (Instantiate (coinsToInvoke, coinPosition, Quaternion.identity) as ForrestSetFilter);
	}

	public void RemoveItem ()
	{
		// Stops the repeating coin spawns and any pending animation, sound or removal, so none of
		// them fires after an early end.
		CancelInvoke ();	
		// Ended on its timer, it leaves the resettable list so a later reset does not end it again.
		if (!fromReset) {
			sceneAssembler.RemoveResettableObject (this);
		}
		// Cleared so that the next timed end leaves the resettable list again.
		fromReset = false;
		
		forrestControl.DropHangGlider ();
		sceneAssembler.GetSoundManagerScript().StopLoopSound ();
		SceneAssembler.thereIsAPowerupActive = false;
		SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = null;
		
		if (instantiatedCoins.Count > 0) {
			for (int i = 0, l = instantiatedCoins.Count; i < l; i ++) {
				instantiatedCoins [i].HideInstanciated ();
			}
			instantiatedCoins.Clear ();
		}
		
		sceneAssembler.GetItemsManager().DeactivateItem (4);
	}
	
	public override void UnplannedRemoveItem ()
	{
		// Also stops the power-up counter, which a timed end does not need.
		sceneAssembler.RemoveResettableObject (this);
		sceneAssembler.GetPowerupCounterManager().StopItemCountdown (4);
		
		RemoveItem();
	}
	
	#region IReset implementation
	
	public void ForrestHide ()
	{}
	
	public void ForrestReset ()
	{
		// Makes RemoveItem skip removing this object from the resettable list.
		fromReset = true;
		RemoveItem();
	}
	
	#endregion
}
