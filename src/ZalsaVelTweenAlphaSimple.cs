using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain alpha fade of a panel or widget from its current alpha to shown (1) or hidden (0), after a
/// delay; unlike ZalsaVelTweenAlpha, which fades in, holds and fades out.
/// </summary>
[AddComponentMenu("ZalsaVel/GUI/Animation/ZalsaVelTweenAlphaSimple")]
public class ZalsaVelTweenAlphaSimple : TweenAlpha {

    /// <summary>
    /// Starts the fade after delay seconds; a duration of 0 or less sets the end alpha at once.
    /// </summary>
    static public ZalsaVelTweenAlphaSimple Begin (GameObject go, float duration, float delay, bool show)
    {
	ZalsaVelTweenAlphaSimple comp = UITweener.Begin<ZalsaVelTweenAlphaSimple>(go, duration);
	UIRect rect = comp.Target();
	comp.from = rect != null ? rect.alpha : 1f;
	comp.to = show ? 1f : 0f;
	comp.delay = delay;

	if (duration <= 0f)
	{
	    comp.Sample(1f, true);
	    comp.enabled = false;
	}
	return comp;
    }

    static public void Begin (List<UIWidget> widgets, float duration, bool show)
    {
	foreach (UIWidget widget in widgets)
	{
	    Begin(widget.gameObject, duration, 0f, show);
	}
    }
}
