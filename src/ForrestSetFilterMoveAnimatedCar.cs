/*
 * Plays car animations and swaps colliders depending on the parent filter. Narrow, moving parents
 * may play the default animation on trigger entry. Wide parents play the slide clip and switch to
 * the slide collider on pass. Resets restore the normal collider and rewind both clips.
 */
using UnityEngine;

public class ForrestSetFilterMoveAnimatedCar : ForrestSetFilterMoveVehicle
{
	public GameObject normalCollider;
	public GameObject slideCollider;

	string ANIMATION_SLIDE = "car slide";
	string ANIMATION_MOVE = "car moving";

	Animation mAnimation;

	/// <summary>
	/// Shared by every car: the counter cycles 0 to 6 on each trigger entry, and an animation can
	/// start only on entries where it was 0, one in seven across all cars.
	/// </summary>
	private static int canAnimate=0;

	const int ANIMATE = 7;
	protected void OnTriggerEnter()
	{
		if(canAnimate == 0 && forrestSetFilterParent != null && forrestSetFilterParent is ForrestSetFilterMove && ((ForrestSetFilterMove)forrestSetFilterParent).IsMoving() && forrestSetFilterParent.maxXExtension < 1.1f)
		{
			if(mAnimation == null)
			{
				mAnimation = GetAnimation();
			}
			mAnimation.Play();
			// The default animation is rewound four seconds after it starts.
			Invoke("ResetAnimation", 4f);
		}
		canAnimate = ++canAnimate % ANIMATE;
	}

	public override void OnPass (int index)
	{
		base.OnPass (index);

		if(forrestSetFilterParent != null && forrestSetFilterParent.maxXExtension > 1.5f)
		{
			if(mAnimation == null)
			{
				mAnimation = GetAnimation();
			}


			mAnimation.Play(ANIMATION_SLIDE);

			if(slideCollider){
				slideCollider.SetActive(true);
			}

			if(normalCollider){
				normalCollider.SetActive(false);
			}

		}
	}

	public override void ForrestReset ()
	{
		base.ForrestReset ();

		if(forrestSetFilterParent.maxXExtension > 1.5f){
			if(slideCollider){
				slideCollider.SetActive(false);
			}
		}

		if(normalCollider){
			normalCollider.SetActive(true);
		}

		ResetAnimation();
	}

	void ResetAnimation()
	{
		if(mAnimation == null)
		{
			mAnimation = GetAnimation();
		}

		AnimatedResettableObject.ResetDefaultAnimation(ANIMATION_MOVE, mAnimation);
		AnimatedResettableObject.ResetDefaultAnimation(ANIMATION_SLIDE, mAnimation);

		if(slideCollider){
			slideCollider.SetActive(false);
		}
	}

	Animation GetAnimation()
	{
		if(mAnimation == null)
		{
			mAnimation = GetComponentInChildren<Animation>();
		}
		return mAnimation;
	}
}
