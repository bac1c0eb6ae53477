/*
 * Sends the configured trigger to the instantiated set's first child Animator, which is looked up
 * once and cached; the index is ignored.
 */
using UnityEngine;

public class ForrestSetFilterActionJugheadTrigger : ForrestSetFilterAction {

	public string triggerName;

	Animator instantiatedSetAnimator;

	public override void Action (int index) 
	{
		if(!instantiatedSetAnimator){
			instantiatedSetAnimator = GetSet().GetComponentInChildren<Animator>();
		}
		instantiatedSetAnimator.SetTrigger(triggerName);
	}
}
