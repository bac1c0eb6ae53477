/*
 * On pass, when a parent filter is set, shows the leaves effect and plays the fall animation and
 * audio; fall speed is one plus GetSpeedRelation01 from ForrestControl. ForrestReset hides the
 * leaves and rewinds the animation.
 */
using UnityEngine;

public class ForrestSetFilterMoveBigTree : ForrestSetFilterMove 
{
	public GameObject leavesEffect;

	Animation myAnimation;
	
	public override void Start ()
	{
		myAnimation = GetComponentInChildren<Animation>();
    }
	
	public override void OnPass (int index)
	{
		base.OnPass (index);

		if(forrestSetFilterParent != null){
            leavesEffect.SetActive(true);
            myAnimation["bigtreefall"].speed = SceneAssembler.GetInstance().GetForrestControlScript().GetSpeedRelation01() + 1;
			myAnimation.Play();
			audio.Play();
		}
	}

	public override void ForrestReset ()
	{
		base.ForrestReset ();

		leavesEffect.SetActive(false);

		AnimatedResettableObject.ResetDefaultAnimation(myAnimation);
	}
}
