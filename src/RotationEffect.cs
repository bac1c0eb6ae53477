/*
 * Spins its object on y by the shared angle while it is visible, and keeps the visible count in
 * RotatingCalculation up to date.
 */
using UnityEngine;

public class RotationEffect : MonoBehaviour
{
	private bool rotate;
	private Transform myTransform;
	
	void Awake ()
	{
		myTransform = transform;
	}

	void Update ()
	{
		if (rotate && myTransform != null && RotatingCalculation.instance != null) {
			myTransform.Rotate (0f, RotatingCalculation.instance.result, 0f);
		}
	}
	
	void OnBecameVisible ()
	{
		// The rotate flag makes each visibility change adjust the count only once, so it cannot
		// drift.
		if (!rotate) {
			RotatingCalculation.instance.coinsInScreen ++;
			rotate = true;
		}
	}
	
	void OnBecameInvisible ()
	{
		if (rotate) {
			RotatingCalculation.instance.coinsInScreen --;
			rotate = false;
		}
	}
}
