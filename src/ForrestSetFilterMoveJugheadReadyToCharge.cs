/*
 * On a pass, a non-Alabama Jughead starts its charge animation. On reset it fires ResetJughead and
 * moves the object back to startPosition.
 */
using UnityEngine;

public class ForrestSetFilterMoveJugheadReadyToCharge : ForrestSetFilterMove 
{
	public Animator jugheadAnimator;
	public bool alabamaPlayer;
	
	private Vector3 startPosition;
	
	public override void Start() 
	{
		startPosition = transform.position;
	}	
	
	public override void OnPass (int index)
	{
		base.OnPass (index);
		
		if (alabamaPlayer == false)
		{
			if (jugheadAnimator)
				jugheadAnimator.SetTrigger("StartToCharge");
		}
	}
	
	public override void ForrestReset ()
	{
		base.ForrestReset ();
		if (jugheadAnimator)
			jugheadAnimator.SetTrigger("ResetJughead");
		
		transform.position = startPosition;
	}
	
	public override void Reposition ()
	{
		base.Reposition ();
		// Reposition moves the object, so the start point is captured again; otherwise a reset
		// would jump back to the old spot.
		startPosition = transform.position;
	}
}
