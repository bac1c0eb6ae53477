/*
 * Plays the bus's own Animation whenever a trigger is entered, and rewinds it four seconds later
 * or on ForrestReset; the Animation is looked up on first use.
 */
using UnityEngine;

public class ForrestSetFilterMoveBus : ForrestSetFilterMove 
{
	Animation mAnimation;

	protected void OnTriggerEnter()
	{
		if(mAnimation == null)
		{
			mAnimation = GetComponent<Animation>();
		}
		mAnimation.Play();

		Invoke("ResetAnimation", 4f);
	}
	
	public override void ForrestReset ()
	{
		base.ForrestReset ();

		ResetAnimation();
	}

	void ResetAnimation()
	{
		if(mAnimation == null)
		{
			mAnimation = GetComponent<Animation>();
		}
		AnimatedResettableObject.ResetDefaultAnimation(mAnimation);
	}
}
