/*
 * Hides its object on enable unless the chocolate timer says the chocolate must show and the saved
 * premium coin amount is within the configured maximum, which is 150 when no game config is
 * loaded. With 151 saved and a limit of 150, the object is deactivated.
 */
using UnityEngine;

public class ChocolateSetMustShow : MonoBehaviour 
{	
	void OnEnable()
	{
        int MaxBonbonsAmount = 150;
        if(ConfigManager.GetInstance().GameConfig != null)
        {
            MaxBonbonsAmount = ConfigManager.GetInstance().GameConfig.FreeBonbonsMaxAmount;
        }

        bool result = ChocolateTimerManager.GetInstance().MustShowChocolate();
        if (result)
        {
            IData currentBonbonsData = GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalPurchaseManager.COIN_PREMIUM_DB_ID);
            // Saved data that is not an IDataSimple skips the amount check, so the chocolate still
            // shows.
            if(currentBonbonsData is IDataSimple)
            {
                int currentBonbonsAmount = ((IDataSimple)currentBonbonsData).GetAmount();
                //something was wrong
                if (currentBonbonsAmount > MaxBonbonsAmount)
                {
                    result = false;
                }
            }
        }

        if (!result)
        {
			gameObject.SetActive(false);
		}
	}
}
