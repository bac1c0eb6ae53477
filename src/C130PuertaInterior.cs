/*
 * Plays this object's own animation on trigger entry, then two seconds later resets it and turns
 * the collider on.
 */
using UnityEngine;

public class C130PuertaInterior : MonoBehaviour 
{
	private void OnTriggerEnter()
	{
		animation.Play();
		Invoke("ResetAnim", 2f);
	}

	private void ResetAnim()
	{
		AnimatedResettableObject.ResetDefaultAnimation(animation);
		this.collider.enabled = true;
	}
}
