// Stand-in for NGUI's TweenTransform: moves and scales its object from one marker transform to another.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform start = from != null ? from : to;
		transform.position = Vector3.Lerp(start.position, to.position, factor);
		transform.localScale = Vector3.Lerp(start.localScale, to.localScale, factor);
	}
}
