using UnityEngine;

/// <summary>
/// Dismisses the double coin offer. When it is given the purchasable (just bought or restored),
/// Forrest also puts on the red hat that shows the double coins, as the shop's own double coin
/// purchase does; an offer that was already owned passes null, and its hat is already on.
/// </summary>
public class InitWidgetWrapperDismissDoubleCoin : InitWidgetWrapperDismiss
{
	override public void InitWidget(GameObject widget, IPurchasable data)
	{
		base.InitWidget(widget, data);
		if (data != null)
		{
			SceneAssembler.GetInstance().GetItemsManager().SetRedHatTrue();
		}
	}
}
