/*
 * Plays the configured clip on the instantiated set's legacy Animation component whatever the
 * index; the filter, set and Animation are looked up on first call and cached.
 */
using UnityEngine;

public class ForrestSetFilterActionTriggerAnimation : ForrestSetFilterAction 
{
	public string animationClipName;

	ForrestSetFilter filter;
	ForrestSetFilter set;
	Animation setAnimation;

	public override void Action (int index) 
	{
		if(!filter){
			filter = GetComponent<ForrestSetFilter>();
		}

		if(filter){
			if(!set){
				set = filter.instantiated;
			}
			if(!setAnimation){
				setAnimation = set.GetComponentInChildren<Animation>();
			}

			setAnimation.Play(animationClipName);
		}
	}
}
