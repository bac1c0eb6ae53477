/*
 * When enabled, this starts a boost from its own transform, unless a power-up is already active,
 * in which case it switches itself off. After one second it removes pool entry 85 and destroys
 * itself.
 */
using UnityEngine;

public class Canyon : MonoBehaviour
{
	private void OnEnable ()
	{
		if (SceneAssembler.thereIsAPowerupActive) {
			gameObject.SetActive(false);
		
		} else {
		
			SceneAssembler.GetInstance ().GetForrestControlScript ().StartBoost (this.transform);
	
			Invoke ("RemoveCannon", 1f);
		}
	}
	
	private void RemoveCannon ()
	{
		ItemsManager itemsManager = SceneAssembler.GetInstance ().GetItemsManager ();
		itemsManager.RemoveItemsPoolEntry (85);
		Destroy (this.gameObject);
	}
}
