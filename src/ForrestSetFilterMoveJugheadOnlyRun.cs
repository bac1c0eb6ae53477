/*
 * Adds a ResetJughead trigger, when an Animator is assigned, to the base move reset.
 */
using UnityEngine;

public class ForrestSetFilterMoveJugheadOnlyRun : ForrestSetFilterMove 
{
	public Animator jugheadAnimator;

	public override void ForrestReset ()
	{
		base.ForrestReset ();
		if (jugheadAnimator)
			jugheadAnimator.SetTrigger("ResetJughead");
	}
}
