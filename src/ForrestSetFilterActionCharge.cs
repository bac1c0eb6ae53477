/*
 * Any action index sends the ResetJughead trigger to the first Animator under the filter's
 * instantiated set; nothing happens without a ForrestSetFilter here or an Animator in the set.
 */
using UnityEngine;

public class ForrestSetFilterActionCharge : ForrestSetFilterAction 
{
	public override void Action (int index) 
	{
		ForrestSetFilter filter = GetComponent<ForrestSetFilter>();
		
		if(filter){
			switch(index){
			default:
				Animate(filter,"ResetJughead");
				break;
			}
		}
	}

	public void Animate(ForrestSetFilter filter, string triggerName)
	{
		ForrestSetFilter set = filter.instantiated;
		Animator[] animators = set.GetComponentsInChildren<Animator>();
		if(animators != null && animators.Length >0){
			Animator animator = animators[0];
			animator.SetTrigger(triggerName);
		}
	}
}
