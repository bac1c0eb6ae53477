// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The widget or panel on this object, else the first widget under it.
	protected UIRect Target()
	{
		UIRect rect = GetComponent<UIRect>();
		return rect != null ? rect : GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = Target();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIRect rect = comp.Target();
		comp.from = rect != null ? rect.alpha : 1f;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
