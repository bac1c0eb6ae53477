/*
 * On a pass, plays the first Animation found on this object or its children and turns off
 * fallingRoadCollider. Reset and reposition rewind that animation to its first frame, and reset
 * also turns the collider back on.
 */
using UnityEngine;

public class ForrestSetFilterMovePlayAnimation : ForrestSetFilterMove
{
	public Collider fallingRoadCollider;
	
	private Animation mAnimation;
	
	public override void OnPass (int index)
	{
		base.OnPass (index);

		// The lookup happens on the first pass only, so a reset before any pass changes nothing.
		if (mAnimation == null)
			mAnimation = GetComponentInChildren<Animation>();

		if(mAnimation != null)
		{
			mAnimation.Play();
			
			if (fallingRoadCollider != null)
				fallingRoadCollider.enabled = false;
		}
	}	
	
	public override void ForrestReset()
	{
		base.ForrestReset();
		
		if (mAnimation != null)
		{
			ResetAnimation();
			
			if (fallingRoadCollider != null)
				fallingRoadCollider.enabled = true;
		}
	}
	
	private void ResetAnimation()
	{
		if (mAnimation != null)
			AnimatedResettableObject.ResetDefaultAnimation(mAnimation);
	}
	
	public override void Reposition ()
	{
		base.Reposition ();
		ResetAnimation();
	}
}
