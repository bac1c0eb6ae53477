/*
 * Fades a UIPanel, or else a child UIWidget, in over a fade-in time, holds it opaque, then fades
 * it out over a fade-out time. Begin turns those static seconds into fractions of the whole tween,
 * kept in static fields shared by every instance.
 */
using UnityEngine;

[AddComponentMenu("ZalsaVel/GUI/Animation/ZalsaVelTweenAlpha")]
public class ZalsaVelTweenAlpha : UITweener {

    public float from = 1f;
    public float to = 1f;
    private Transform mTrans;
    private UIWidget mWidget;
    private UIPanel mPanel;
    public static float durationIn = 1f;
    public static float durationOut = 0.5f;
    private static float durationInPercentage = -1f;
    private static float durationOutPercentage = -1f;

    public float alpha
    {
	get {
	    if (mWidget != null) return mWidget.alpha;
	    if (mPanel != null) return mPanel.alpha;
	    return 0f;
	}
	set {
	    if (mWidget != null) mWidget.alpha = value;
	    else if (mPanel != null) mPanel.alpha = value;
	}
    }

    void Awake ()
    {
	mPanel = GetComponent<UIPanel>();
	if (mPanel == null)
	    mWidget = GetComponentInChildren<UIWidget>();
    }

    protected override void OnUpdate (float factor, bool isFinished)
    {
	// With a duration of 4, the fade-in fraction is 0.25, so factor 0.1 becomes 0.4 and alpha
	// becomes 0.4.
	if (factor < durationInPercentage)
	{
	    factor = factor / durationInPercentage;
	    alpha = Mathf.Lerp(from, to, factor);
	}
	else if (factor > 1f - durationOutPercentage)
	{
	    // With a duration of 4, the fade-out fraction is 0.125, so factor 0.9 becomes 1 -
	    // 0.1/0.125 = 0.2 and alpha becomes 0.8.
	    factor = 1f - (1f - factor)/durationOutPercentage;
	    alpha = Mathf.Lerp(to, from, factor);
	}
	else
	    alpha = 1f;
    }

    static public ZalsaVelTweenAlpha Begin (GameObject go, float duration)
    {
	durationInPercentage = durationIn / duration;
	durationOutPercentage = durationOut / duration;
	ZalsaVelTweenAlpha comp = UITweener.Begin<ZalsaVelTweenAlpha>(go, duration);
	comp.from = 0f;
	comp.to = 1f;

	if (duration <= 0f)
	{
	    comp.Sample(1f, true);
	    comp.enabled = false;
	}
	return comp;
    }
}
