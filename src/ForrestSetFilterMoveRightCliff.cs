/*
 * On a pass, plays the Animation on this object itself, shakes the camera and disables
 * fallingRoadCollider, logging when that collider is unassigned. Reset and reposition rewind the
 * animation to its first frame, and reset also re-enables the collider.
 */
using UnityEngine;

public class ForrestSetFilterMoveRightCliff : ForrestSetFilterMove
{
	public Collider fallingRoadCollider;
	
	private Animation mAnimation;
	
	public override void OnPass (int index)
	{
		base.OnPass (index);
		
		// Children are not searched, and the lookup happens only on a pass. Without a prior pass,
		// reset and reposition leave everything untouched.
		if (mAnimation == null)
			mAnimation = GetComponent<Animation>();
		
		if(mAnimation != null)
		{
			mAnimation.Play();
			
			SceneAssembler.GetInstance().GetSmoothCameraScript().ShakeCamera(0.8f, DISTANCE_OFFSET_TO_MOVE);
		
			if (fallingRoadCollider == null)
				Debug.Log("fallingRoadCollider");
			else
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
