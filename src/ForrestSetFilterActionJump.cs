/*
 * Any action index sends the Jump trigger to the first Animator under the filter's instantiated
 * set, since both switch branches do the same; no Animator means nothing happens.
 */
using UnityEngine;

public class ForrestSetFilterActionJump : ForrestSetFilterAction 
{
	public override void Action (int index) 
	{
		ForrestSetFilter filter = GetComponent<ForrestSetFilter>();

		if(filter){
			switch(index){
			case 0:
				Animate(filter);
				break;
			default:
				Animate(filter);
				break;
			}
		}
	}

	public void Animate(ForrestSetFilter filter)
	{
		ForrestSetFilter set = filter.instantiated;
		Animator[] animators = set.GetComponentsInChildren<Animator>();
		if(animators != null && animators.Length >0){
			Animator animator = animators[0];
			animator.SetTrigger("Jump");
		}
	}
}
