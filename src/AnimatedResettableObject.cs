/*
 * Puts an Animation back on the first frame of a clip when the scene is reset. The static helpers
 * enable the clip's state at full weight, rewind it to time zero, sample that pose onto the
 * object, and then disable the state so the object holds the pose without playing. Other filters
 * call these helpers directly.
 */
using UnityEngine;

public class AnimatedResettableObject : ResettableObject
{
	public string animationNameToReset;

	private void Start ()
	{
		// Only a name that is exactly empty disables the component, and the check runs once, at
		// Start.
		if (animationNameToReset == string.Empty)
		{
			Debug.Log(name + " has an empty animationNameToReset.");
			enabled = false;
		}
	}
	
	public override void ForrestReset()
	{
		ResetDefaultAnimation(animationNameToReset, animation);
	}
	
	public static void ResetDefaultAnimation (string _animationNameToReset, Animation animationComponent)
	{
		AnimationState animationState = animationComponent[_animationNameToReset];
			
		if (animationState != null)
		{
			animationState.enabled = true;
			animationState.weight = 1f;
			animationState.normalizedTime = 0f;
			animationComponent.Sample();
			animationState.enabled = false;
		}
		else
		{
			Debug.Log(animationComponent.name + " there isn's an animation named " + _animationNameToReset);
		}
	}
	
	/*
	 * Resetear la animacion por defecto;
	 */
	public static void ResetDefaultAnimation (Animation animationComponent)
	{
		AnimationState animationState = null;

		// Takes whichever state the enumeration yields first. With no clips, nothing happens.
		foreach(AnimationState i in animationComponent)
		{
			animationState = i;
			break;
		}
			
		if (animationState != null)
		{
			animationState.enabled = true;
			animationState.weight = 1f;
			animationState.normalizedTime = 0f;
			animationComponent.Sample();
			animationState.enabled = false;
		}
	}
}
