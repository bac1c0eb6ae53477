/*
 * Shows the component of the saved coin vector selected by coinToShow, and counts toward it
 * through LabelCounter whenever the object is enabled or refreshed.
 */
using UnityEngine;

public class ShowCoins : LabelCounter {

	void OnEnable()
    {
        this.RefreshCoins();
    }

    public void RefreshCoins()
    {
        Vector3 coins = PlayerSaveGame.GetInstance().GetCoins();

        if (label == null)
        {
            label = GetComponent<UILabel>();
        }

        this.actualCoins = coins[this.coinToShow];

        // The target is written at once. SetActualCoins then starts the stepped count only while
        // coinCounter still differs from it.
        label.text = this.actualCoins + "";
        this.SetActualCoins(this.actualCoins);
    }

    /// <summary>
    /// Refreshes every active ShowCoins under the root that shows the given coin index, using the
    /// same path as enabling.
    /// </summary>
    public static void UpdateCoinsLabel(UIRoot uiRoot, int coinToShow)
    {
        ShowCoins[] labelsCoin = uiRoot.GetComponentsInChildren<ShowCoins>();

        foreach (ShowCoins labelCoin in labelsCoin)
        {
            if (labelCoin.coinToShow == coinToShow)
            {
                labelCoin.OnEnable();
            }
        }
    }
}
