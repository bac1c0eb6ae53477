using UnityEngine;

/// <summary>
/// Takes an offer off the screen once it is owned or has just been bought: the widget it is
/// given is hidden.
/// </summary>
public class InitWidgetWrapperDismiss : InitWidgetWrapperIPurchasable
{
	override public void InitWidget(GameObject widget, IPurchasable data)
	{
		if (widget != null)
		{
			widget.SetActive(false);
		}
	}
}
