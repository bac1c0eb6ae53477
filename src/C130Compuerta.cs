/*
 * Plays the assigned animation on trigger entry, then two seconds later resets it and turns this
 * collider on.
 */
using UnityEngine;

public class C130Compuerta : MonoBehaviour 
{
    public Animation compuertaAnim;

	private void OnTriggerEnter()
	{
		compuertaAnim.Play();
		Invoke("ResetAnim", 2f);
	}

	private void ResetAnim()
	{
		AnimatedResettableObject.ResetDefaultAnimation(compuertaAnim);
		this.collider.enabled = true;
	}
}
