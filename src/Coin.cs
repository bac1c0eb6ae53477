/*
 * Collectable coin. It reacts to three trigger cases. When the player touches it, it plays a
 * pickup sound, shows the pickup effect, hides itself and reports its name to the fruits
 * mini-game. When it reaches the coins target, it plays the sound and hides. When any other layer
 * except the facebookGuy layer touches it while it is still, it starts flying toward the coins
 * target through MoveCoinToShrimpNet and registers that mover for reset. Sound escalation state is
 * static, so consecutive pickups across all coins share it.
 */
using System;
using UnityEngine;

public class Coin : MonoBehaviour
{
	public const int SCORE = 10;
	public AudioClip[] sounds;
	public bool accumulativeSound;
	private static int indexCoinSounds;
	private static float timeLastCoin;
	[NonSerialized]
	public Vector3 initialPosition;
	private MoveCoinToShrimpNet moveCoinToShrimpNet;
	private bool first = true;

	void Start ()
	{
		if (sounds.Length == 0) {
			Debug.LogError (name + " - Coin component: sounds is empty.");
			enabled = false;
		}

		moveCoinToShrimpNet = GetComponent<MoveCoinToShrimpNet> ();
		if (moveCoinToShrimpNet == null) {
			Debug.LogError (name + " - Coin component: moveCoinToShrimpNet is null.");
			enabled = false;
		}
		
		// This is the reset point. OnEnable and MoveCoinToShrimpNet.ForrestReset move the coin
		// back here.
		initialPosition = rigidbody.position;
	}
	
	void OnTriggerEnter (Collider collisionCollider)
	{
		int colliderLayer = collisionCollider.gameObject.layer;

		if (colliderLayer == SceneAssembler.GetInstance ().playerLayerIndex) {
			// coin trigger shrimpnet layer hit
			if(ForrestCollisionFilter.wearShrimpNet) {
				return;
			}
			
			if (moveCoinToShrimpNet.enabled) {
				moveCoinToShrimpNet.enabled = false;
			}

			if (accumulativeSound) {
				PlayPickUpSound ();
			} else {
				SoundManager.PlayOneShot (sounds [0]);
			}
		
			SceneAssembler.GetInstance ().GetEffectsManagerScript().forrestCoinPickUpEffect.ShowEffect ();
			
			gameObject.SetActive (false);
			
			CarnivalsFruitsMiniGameManager.Instance.AddNewFruit(this.name);
			
			
		} else if (colliderLayer == SceneAssembler.GetInstance ().coinTargetLayerIndex) {
			// coin target layer hit
if (moveCoinToShrimpNet.enabled) {
				moveCoinToShrimpNet.enabled = false;
			}
			
			if (accumulativeSound) {
				PlayPickUpSound ();
			} else {
				SoundManager.PlayOneShot (sounds [0]);
			}
			
			gameObject.SetActive (false);
			
		} else if (!moveCoinToShrimpNet.enabled && colliderLayer != SceneAssembler.GetInstance ().facebookGuyLayerIndex) {
			// shrimpnet trigger shrimpnet layer hit
			ShrimpNetTrigger.refreshTargetTransformEvent += RefreshTargetTransform;
			moveCoinToShrimpNet.Init ();
			moveCoinToShrimpNet.enabled = true;
			SceneAssembler.GetInstance().AddResettableObject (moveCoinToShrimpNet); // reset
		}
	}

	private void RefreshTargetTransform ()
	{
		moveCoinToShrimpNet.SetTargetTransformToForrest ();
		ShrimpNetTrigger.refreshTargetTransformEvent -= RefreshTargetTransform;
	}
	
	private void OnEnable ()
	{
		collider.enabled = true;
		// The first OnEnable runs before Start has stored initialPosition, so the reposition is
		// skipped that time.
		if (!first) {
			rigidbody.position = initialPosition;
		} else {
			first = false;
		}
	}

	private void PlayPickUpSound ()
	{
		float currentTime = Time.time;

		// Pickups less than 0.7 s apart step through the clips, stopping at the last one, and a
		// longer gap starts over. With 3 clips, quick pickups after a pause play 0, 0, 1, 2, 2,
		// because the reset branch leaves the index at 0.
		if (currentTime - timeLastCoin < 0.7f) {
			SoundManager.PlayOneShot (sounds [indexCoinSounds]);

			if (indexCoinSounds < sounds.Length - 1) { // not the last
				indexCoinSounds ++;
			}
		} else {
			indexCoinSounds = 0;
			SoundManager.PlayOneShot (sounds [indexCoinSounds]);
		}
		
		timeLastCoin = currentTime;
	}
	
	/// <summary>
	/// Makes the current position the new reset point and stops any flight that is in progress.
	/// </summary>
	public void Reposition ()
	{
		initialPosition = rigidbody.position;
		
		if (moveCoinToShrimpNet != null && moveCoinToShrimpNet.enabled) {
			moveCoinToShrimpNet.enabled = false;
		}
	}
}
