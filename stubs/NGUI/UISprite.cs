// Stand-in for NGUI's UISprite: a widget naming an atlas sprite, with a fill amount and an aspect ratio.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}

	// Setting the ratio keeps the height and fits the width to it.
	public float aspectRatio
	{
		get { return height == 0 ? 0f : (float)width / height; }
		set { width = Mathf.RoundToInt(height * value); }
	}

	// Nothing is drawn, so there is no geometry to rebuild.
	public void Invalidate(bool includeChildren) {}
}
