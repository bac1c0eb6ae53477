// Stand-in for NGUI's UIProgressBar: a 0..1 value shown as the fill of its foreground sprite.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public UISprite foregroundWidget;
	float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foregroundWidget != null) foregroundWidget.fillAmount = mValue;
		}
	}
}
