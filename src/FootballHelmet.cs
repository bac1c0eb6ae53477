/*
 * Football helmet consumable. Equipping triggers the CatchBall animation, plays the football sound
 * and, when wearAnItem is set, switches the running style, activates item 70 and shows confetti.
 * Unequipping reverts the style, item and confetti.
 */
using UnityEngine;

public class FootballHelmet : ItemConsumable
{
	private ItemsManager itemsManager;
	private Animator characterAnimator;
	private GameObject confetti;
	
	protected override void EquipItem ()
	{
		base.EquipItem ();
		
		if (itemsManager == null) {
			itemsManager = sceneAssembler.GetItemsManager ();
		}
		
		if (characterAnimator == null) {
			characterAnimator = sceneAssembler.GetForrestAnimator ();
		}
		characterAnimator.SetTrigger ("CatchBall");
		
		if (confetti == null) {
			confetti = sceneAssembler.GetConfetti ();
		}
		
		// base.EquipItem has just set wearAnItem to true, so this branch normally runs.
		if (forrestControl.wearAnItem) {
			//get item and wear the helmet after the ball because is doing a close camera
			characterAnimator.SetFloat ("runningStyle", 1f);
			itemsManager.ActivateItem (70);
			
			confetti.SetActive (true);
		
		}
		
		SoundManager.PlayOneShot (sceneAssembler.GetSoundManagerScript ().footballPowerup);
			
	}
	
	/// <summary>
	/// Uses the animator, items manager and confetti cached in EquipItem, so it must follow an
	/// equip.
	/// </summary>
	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		characterAnimator.SetFloat ("runningStyle", 0f);
		itemsManager.DeactivateItem (70);
		
		confetti.SetActive (false);
	}
}
