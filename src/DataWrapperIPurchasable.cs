using System;
using System.Collections.Generic;

/// <summary>
/// Data wrapper i purchasable.
/// </summary>
public class DataWrapperIPurchasable: DataWrapper<IPurchasable>
{
	/// <summary>
	/// The default data types.
	/// </summary>
	public int[] defaultDataTypes;
	/// <summary>
	/// order by value.
	/// </summary>
	public bool orderByValue;

	/// <summary>
	/// Gets us the data.
	/// </summary>
	/// <returns>The us the data.</returns>
	public override List<IPurchasable> GetData()
	{
		List<IPurchasable> data = new List<IPurchasable>();
		
		// Types are loaded in array order, so without sorting the list keeps that grouping; an
		// empty array gives an empty list.
		foreach (int defaultDataType in defaultDataTypes)
		{
			data.AddRange(GlobalPurchaseManager.Instance.LoadDefaultDataByType(defaultDataType));
		}
		
		if (orderByValue)
		{
			// Sorting happens after every type is gathered, so items of different types mix when
			// ordered by value.
			data.Sort(new GlobalPurchaseManager.ComparerPurchasableByValue ());
		}
		
		return data;
	}
}
