/*
 * Each frame writes the number of uncollected rewards to numberLabel. When none remain, it
 * deactivates its own object, which also stops these updates.
 */
using UnityEngine;

public class ShowAchievementsNotification : MonoBehaviour
{

    public UILabel numberLabel;


    void Update()
    {
        int achievementsNotCollected = PlayerSaveGame.GetInstance().GetRewardsToCollect().Count;
        if (achievementsNotCollected > 0)
        {
            numberLabel.text = achievementsNotCollected.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
