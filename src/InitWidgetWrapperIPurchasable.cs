using UnityEngine;

/// <summary>
/// Init widget wrapper IP urchasable.
/// </summary>
public class InitWidgetWrapperIPurchasable: InitWidgetWrapper<IPurchasable>
{
	/// <summary>
	/// Inits the widget.
	/// </summary>
	/// <param name="widget">Widget.</param>
	/// <param name="data">Data.</param>
	public override void InitWidget (GameObject widget, IPurchasable data)
	{

	}
}
