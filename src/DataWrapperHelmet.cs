/*
 * Builds the helmet list for a store view. It loads the default helmet purchasables, drops the
 * carnival hat unless the carnival is activated, and sorts by value when orderByValue is set.
 * Unlike the base class, it ignores defaultDataTypes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Data wrapper helmet.
/// </summary>
public class DataWrapperHelmet : DataWrapperIPurchasable
{
    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <returns>The data.</returns>
    public override List<IPurchasable> GetData()
    {
        List<IPurchasable> data = new List<IPurchasable>();
        
        data.AddRange(GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET));

        // Walking backwards lets RemoveAt run without skipping the entry that shifts into the
        // freed index.
        for (int i = data.Count - 1; i >= 0; i--)
        {
            if (data[i].GetFK() == Constants.CARNIVAL_HAT_DB_ID && !ForrestCarnivalSetGeneratorManager.GetInstance(null).CarnivalActivated)
            {
                data.RemoveAt(i);
            }
        }

        if (orderByValue)
        {
            data.Sort(new GlobalPurchaseManager.ComparerPurchasableByValue());
        }

        return data;
    }
}
