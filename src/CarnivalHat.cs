/*
 * Carnival hat consumable. Equipping sets the set generator's carnivalHelmet flag, plays the hat
 * animation, crossfades to carnival music, plays a sound, and shows confetti and the carnival HUD.
 * Unequipping undoes these. The managers and confetti are looked up on the first equip and cached,
 * and UnequipItem relies on that cache, so it must follow an equip.
 */
using UnityEngine;

public class CarnivalHat : ItemConsumable
{
	private ForrestSetGeneratorManager setGeneratorManager;
	private SoundManager soundManager;
	private GameObject confetti;
	private AudioClip actualMusicClip;
	
	protected override void EquipItem ()
	{
		base.EquipItem ();

		if (!setGeneratorManager) {
			setGeneratorManager = sceneAssembler.GetSetGeneratorManager();
		}
		setGeneratorManager.carnivalHelmet = true;
		
		animation.Play ();
		
		// cambiar la música
		if (!soundManager) {
			soundManager = sceneAssembler.GetSoundManagerScript ();
		}

		// The current clip is stored so that unequipping knows whether carnival music was already
		// playing before the hat.
		actualMusicClip = soundManager.GetActualClip();
		if (!actualMusicClip.Equals (soundManager.carnivalMusic)) {
			soundManager.StartMusicCrossfade (soundManager.carnivalMusic);
		}
		
		SoundManager.PlayOneShot (soundManager.guiSurpriseBox);
		
		// sacar el confetti
		if (!confetti) {
			confetti = sceneAssembler.GetEffectsManagerScript ().carnivalConfetti;
		}
		confetti.SetActive (true);
		
		InitCarnivalHud (true);
	}

	public override void UnequipItem ()
	{
		base.UnequipItem ();
		
		// While CharactersManager.carnivalDressed is set, the helmet flag and the music stay as
		// they are, and only the confetti and HUD are removed.
		if (!CharactersManager.carnivalDressed) {
			setGeneratorManager.carnivalHelmet = false;
		
			// cambiar la música
			if (!actualMusicClip.Equals (soundManager.carnivalMusic)) {
				soundManager.StartActualSceneryMusicCrossfadeNoCheck();
			}
		}
		
		confetti.SetActive (false);
		InitCarnivalHud (false);
	}
	
	public void InitCarnivalHud (bool show)
	{		
		GUIManager.GetInstance ().ShowCarnivalHud (show);
	}
}
