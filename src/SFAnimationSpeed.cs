/*
 * On each enable sets the Animator speed to animationSpeed and, when endAnimationSpeed differs,
 * switches to it after timeToEndAnimationSpeed seconds.
 */
using UnityEngine;

public class SFAnimationSpeed : MonoBehaviour {
	
	Animator animator;
	public float animationSpeed=1.0f;
	public float endAnimationSpeed=1.0f;
	public float timeToEndAnimationSpeed=0.1f;

	void OnEnable()
	{
		if(animator==null)
			animator=GetComponent<Animator>();
		animator.speed = animationSpeed;

		// Invoke finds the method by its name, so renaming ResetEndAnimationSpeed breaks the
		// switch.
		if(endAnimationSpeed!=animationSpeed)
			Invoke("ResetEndAnimationSpeed",timeToEndAnimationSpeed);

	}

	public void ResetEndAnimationSpeed()
	{
		animator.speed = endAnimationSpeed;
	}

}
