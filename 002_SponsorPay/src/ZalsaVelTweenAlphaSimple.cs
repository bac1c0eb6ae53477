using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain alpha fade of a panel or widget from its current alpha to shown (1) or hidden (0), unlike
/// ZalsaVelTweenAlpha, which fades in, holds and fades out.
/// </summary>
[AddComponentMenu("ZalsaVel/GUI/Animation/ZalsaVelTweenAlphaSimple")]
public class ZalsaVelTweenAlphaSimple : UITweener {

    public float from = 1f;
    public float to = 1f;
    private UIWidget mWidget;
    private UIPanel mPanel;
    private bool mCached = false;

    public float alpha
    {
	get {
	    Cache();
	    if (mWidget != null) return mWidget.alpha;
	    if (mPanel != null) return mPanel.alpha;
	    return 0f;
	}
	set {
	    Cache();
	    if (mWidget != null) mWidget.alpha = value;
	    else if (mPanel != null) mPanel.alpha = value;
	}
    }

    // Looked up on first use, since Begin reads the alpha as soon as the component is added.
    void Cache ()
    {
	if (!mCached)
	{
	    mCached = true;
	    mPanel = GetComponent<UIPanel>();
	    if (mPanel == null)
		mWidget = GetComponent<UIWidget>();
	}
    }

    protected override void OnUpdate (float factor, bool isFinished)
    {
	alpha = Mathf.Lerp(from, to, factor);
    }

    /// <summary>
    /// Starts the fade after delay seconds; a duration of 0 or less sets the end alpha at once.
    /// </summary>
    static public ZalsaVelTweenAlphaSimple Begin (GameObject go, float duration, float delay, bool show)
    {
	ZalsaVelTweenAlphaSimple comp = UITweener.Begin<ZalsaVelTweenAlphaSimple>(go, duration);
	comp.from = comp.alpha;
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
