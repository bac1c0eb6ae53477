/*
 * On a pass, both referee Animators get BlockPole and the chain-up sound plays at once. The chain
 * animation starts 0.2 seconds later through Invoke. On reset, both referees get RestartReferee
 * and the chain is rewound to its first frame.
 */
using UnityEngine;

public class ForrestSetFilterMoveReferee : ForrestSetFilterMove {

	public Animator referee1;
	public Animator referee2;
	public Animation chain;

	public override void OnPass (int index)
	{
		base.OnPass (index);

		referee1.SetTrigger("BlockPole");
		referee2.SetTrigger("BlockPole");

		Invoke("PlayAnim",0.2f);

		SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().refereeChainUp);
	}

	public override void ForrestReset ()
	{
		base.ForrestReset ();
		referee1.SetTrigger("RestartReferee");
		referee2.SetTrigger("RestartReferee");
		AnimatedResettableObject.ResetDefaultAnimation(chain);
	}

	private void PlayAnim()
	{
		chain.Play();
	}
}
