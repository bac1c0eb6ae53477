/// <summary>
/// Widget wrapper purchasable.
/// </summary>
public class WidgetWrapperPurchasable: WidgetWrapper<IPurchasable>
{
	
}
