// Stand-in for NGUI's UIPanel: groups widgets, with an alpha and a clip rectangle (centre x, y and size z, w).
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public Vector4 clipRange;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Without a clip rectangle the panel spans the screen.
	public float width
	{
		get { return clipRange.z > 0f ? clipRange.z : Screen.width; }
	}

	float clipHeight
	{
		get { return clipRange.w > 0f ? clipRange.w : Screen.height; }
	}

	// Bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = clipRange.x - width * 0.5f, x1 = clipRange.x + width * 0.5f;
			float y0 = clipRange.y - clipHeight * 0.5f, y1 = clipRange.y + clipHeight * 0.5f;
			return new[] {
				transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)), transform.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}
}
