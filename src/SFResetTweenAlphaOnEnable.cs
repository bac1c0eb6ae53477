/*
 * Restarts the alpha tween from its beginning on every enable except the first.
 */
using UnityEngine;

public class SFResetTweenAlphaOnEnable : MonoBehaviour {

	public TweenAlpha tweenAlpha;

	bool first=true;

	void OnEnable()
	{
		if(!first)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
		first=false;
	}
}
