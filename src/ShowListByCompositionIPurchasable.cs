using UnityEngine;

/// <summary>
/// Show list by composition i purchasable.
/// </summary>
public class ShowListByCompositionIPurchasable: ShowListByComposition<IPurchasable>
{
	/// <summary>
	/// The row to instantiate purchasable.
	/// </summary>
	public WidgetWrapperPurchasable rowToInstantiatePurchasable;
	/// <summary>
	/// The data wrapper purchasable.
	/// </summary>
	public DataWrapperIPurchasable dataWrapperPurchasable;
	/// <summary>
	/// The init widget wrapper purchasable.
	/// </summary>
	public InitWidgetWrapperIPurchasable initWidgetWrapperPurchasable;
	/// <summary>
	/// The instantiated wrapper purchasable.
	/// </summary>
	public InstantiatedWrapper<IPurchasable> instantiatedWrapperPurchasable;
	
	/// <summary>
	/// Inits the wrappers.
	/// </summary>
	public override void InitWrappers()
	{
		// Base-class fields win; the typed fields are only a fallback when the base slot is empty.
		if (rowToInstantiate == null)
		{
			rowToInstantiate = rowToInstantiatePurchasable;
			
			if (rowToInstantiate == null)
			{
				// A missing row, data or init wrapper is only logged, not thrown, so the scroll
				// view may fail later.
				Debug.LogError("No has puesto ningún WidgetWrapper para poder instanciar una componente del scroll view.");
			}
		}
		
		if (dataWrapper == null)
		{
			dataWrapper = dataWrapperPurchasable;
			
			if (dataWrapper == null)
			{
				Debug.LogError("No has puesto ningún dataWrapper para poder instanciar una componente del scroll view.");
			}
		}
		
		if (initWidgetWrapper == null)
		{
			initWidgetWrapper = initWidgetWrapperPurchasable;
			
			if (initWidgetWrapper == null)
			{
				Debug.LogError("No has puesto ningún initWidgetWrapper para poder instanciar una componente del scroll view.");
			}
		}
		
		if (instantiatedWrapper == null)
		{
			instantiatedWrapper = instantiatedWrapperPurchasable;
			
			if (instantiatedWrapper == null)
			{
				// The instantiated wrapper is optional, so its absence is only a warning.
				Debug.LogWarning("No has puesto ningún instantiatedWrapper (Aunque no es necesario)");
			}
		}
	}
}
