/*
 * After the base pass logic, a non-Alabama Jughead fires its Dive trigger and, 0.7 seconds later,
 * plays clip1 or clip2 with equal odds. On reset it sends ResetJughead.
 */
using UnityEngine;

public class ForrestSetFilterMoveJugheadDive : ForrestSetFilterMove 
{
	public Animator jugheadAnimator;
	public AudioClip clip1;
	public AudioClip clip2;
	public bool alabamaPlayer;

	public override void OnPass (int index)
	{
		base.OnPass (index);

		if (alabamaPlayer == false)
		{
			if (jugheadAnimator)
				jugheadAnimator.SetTrigger("Dive");
			Invoke("PlaySound",0.7f);
		}
	}

	private void PlaySound()
	{
		if (UnityEngine.Random.Range(0,2) == 0)
			SoundManager.PlayOneShot(clip1);
		else
			SoundManager.PlayOneShot(clip2);
	}

	public override void ForrestReset ()
	{
		base.ForrestReset ();
		if (jugheadAnimator)
			jugheadAnimator.SetTrigger("ResetJughead");
	}
}
