/*
 * NGUI button that ignores hover and press while disabled, records its pressed state, and logs
 * each click to analytics. The root object's name is sent as the page and its own name as the
 * button.
 */
using UnityEngine;

[AddComponentMenu("ZalsaVel/Interaction/SFButton")]
public class ZalsaVelUIButton : UIButton
{
	public bool isPressed;
	
	
	protected override void OnHover (bool isOver)
	{
		if (isEnabled)
		{
			base.OnHover(isOver);
		}		
	}

	protected override void OnPress (bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
			// isPressed mirrors only presses seen while enabled.
			this.isPressed = isPressed;
		}
	}

	protected override void OnClick() {
		string page = NGUITools.GetRoot(this.gameObject).name;
		string button = transform.name;
		// The event is tracked before base.OnClick runs the button's handlers.
		AnalyticsManager.GetInstance().TrackEvent("GuiButton", AnalyticsManager.GetInstance().ParamsFactory.GuiButton(page, button), false);
		base.OnClick();
	}
	
	public void EnableButtonNow()
	{
		isEnabled = true;
	}
}
