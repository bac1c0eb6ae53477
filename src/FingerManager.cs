/*
 * Shows tutorial finger hints. GestureIndicator turns on the swipe or tap finger and sets its
 * tween start and end from the direction transforms, leaving the other finger as it is, and
 * StopInstruction hides both.
 */
using UnityEngine;

public class FingerManager : MonoBehaviour 
{
	public enum Gesture {SWIPE_LEFT,SWIPE_RIGHT,SWIPE_UP,SWIPE_DOWN,DOUBLE_TAP,SWIPE_DOWN_ROLL};

	public GameObject fingerSwipe;
	public GameObject fingerTap;

	public Transform left;
	public Transform right;
	public Transform up;
	public Transform down;
	public Transform center;

	public TweenTransform swipeTweenTransform;
	public TweenTransform doubleTapTweenTransform;

	public void StopInstruction()
	{		
		fingerSwipe.SetActive(false);
		fingerTap.SetActive(false);
	}

	public void GestureIndicator(Gesture g)
	{
		switch(g)
		{
		case Gesture.SWIPE_LEFT:
			fingerSwipe.SetActive(true);
			// A swipe starts on the opposite side, so a left swipe moves from right to left.
			swipeTweenTransform.from = right;
			swipeTweenTransform.to = left;
			break;
		case Gesture.SWIPE_RIGHT:
			fingerSwipe.SetActive(true);
			swipeTweenTransform.from = left;
			swipeTweenTransform.to = right;
			break;
		case Gesture.SWIPE_UP:
			fingerSwipe.SetActive(true);
			swipeTweenTransform.from = down;
			swipeTweenTransform.to = up;			
			break;
		case Gesture.SWIPE_DOWN:
		// The roll gesture uses the same downward swipe.
		case Gesture.SWIPE_DOWN_ROLL:
			fingerSwipe.SetActive(true);
			swipeTweenTransform.from = up;
			swipeTweenTransform.to = down;
			break;
		case Gesture.DOUBLE_TAP:
			fingerTap.SetActive(true);
			// The double tap moves from the down point to the center.
			doubleTapTweenTransform.from = down;
			doubleTapTweenTransform.to = center;
			break;
		}
	}
}
