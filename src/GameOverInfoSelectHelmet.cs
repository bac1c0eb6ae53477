/*
 * Marks a helmet as equipped. For a helmet-type purchasable, it walks every saved or default
 * helmet and sets the one whose ID matches the purchasable's FK to the equipped state. It clears
 * every other helmet's description and saves each through PlayerSaveGame; other data types are
 * ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game over info select helmet.
/// </summary>
public class GameOverInfoSelectHelmet : MonoBehaviour
{
    /// <summary>
    /// Selects the helmet.
    /// </summary>
    /// <param name="purchasable">Purchasable.</param>
    public static void SelectHelmet(IPurchasable purchasable)
    {
        if (purchasable.GetDataType() == GlobalItemManager.TYPE_DATA_HELMET)
        {
            List<IData> helmets = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET);
            foreach (IData helmet in helmets)
            {
                if (helmet.GetID().Equals(purchasable.GetFK()))
                {
                    ((IDataDescription)helmet).SetDescription(Constants.STATE_EQUIPED);
                    PlayerSaveGame.GetInstance().UpdatePurchased(helmet, false);
                }
                else
                {
                    ((IDataDescription)helmet).SetDescription(string.Empty);
                    // Clearing every non-matching helmet leaves only helmets whose ID matches
                    // marked as equipped.
                    PlayerSaveGame.GetInstance().UpdatePurchased(helmet, false);
                }
            }
        }
    }
}
