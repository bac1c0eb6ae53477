/*
 * Drives a UISprite's fill amount through a UITweener, filling it from 0 to 1 when Begin gets
 * turnOn true and emptying it otherwise.
 */
using UnityEngine;

public class ClockTimerTween : UITweener {

    private float time;
    public float from = 1f;
    public float to = 1f;
    private UISprite mSprite;

    void Awake () { mSprite = GetComponent<UISprite>(); }

    protected override void OnUpdate (float factor, bool isFinished) {
	if (mSprite != null) {
	    mSprite.fillAmount = Mathf.Lerp(from, to, factor);
	}
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public ClockTimerTween Begin (GameObject go, float duration, bool turnOn) {
	ClockTimerTween comp = UITweener.Begin<ClockTimerTween>(go, duration);
	comp.from = turnOn ? 0 : 1;
	comp.to = turnOn ? 1 : 0;

	// A duration of zero or less samples the final state at once and disables the tween.
	if (duration <= 0f) {
	    comp.Sample(1f, true);
	    comp.enabled = false;
	}
	return comp;
    }
}
