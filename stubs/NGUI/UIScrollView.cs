// Stand-in for NGUI's UIScrollView: content under a clipping panel, scrolled by moving it under the panel's clip rectangle.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// x 0..1 runs left to right, y 0..1 top to bottom, over the part of the content wider or taller than the clip.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Bounds content = UIWidget.Measure(transform, transform);
		Vector4 clip = panel.clipRange;
		float spareX = Mathf.Max(0f, content.size.x - clip.z), spareY = Mathf.Max(0f, content.size.y - clip.w);
		clip.x = content.min.x + clip.z * 0.5f + spareX * Mathf.Clamp01(x);
		clip.y = content.max.y - clip.w * 0.5f - spareY * Mathf.Clamp01(y);
		panel.clipRange = clip;
	}

	// A finger's drag (in screen pixels) handed on by a UIDragScrollView: the content follows the finger and the clip
	// moves back by as much, so it stays where it was on the screen.
	public void Drag(Vector2 delta)
	{
		Vector3 scale = transform.lossyScale;
		Vector3 relative = new Vector3(delta.x / scale.x, delta.y / scale.y, 0f);
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 clip = panel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		panel.clipRange = clip;
	}
}
