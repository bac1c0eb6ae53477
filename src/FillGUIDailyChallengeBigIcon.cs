/*
 * On enable, sets a UISprite's icon by the daily challenge day number, and moves to the next day's
 * icon when the phrase is waiting and no reward is available. ForrestReset reruns that choice.
 */
using UnityEngine;
using System;

public class FillGUIDailyChallengeBigIcon : MonoBehaviour {

    public string[] spriteNamesArray = new string[]{
        "store_icons_stack",
        "store_icons_bag",
        "store_icons_bag",
        "store_icons_chest",
        "item_bigmistery_box",
    };

	void OnEnable() {
        int dayNumber = NewDailyChallengeManager.Instance.GetDayNumber();
        if (NewDailyChallengeManager.Instance.IsActualPhraseWaiting() && !PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable() ) {
            // Already collected
            dayNumber++;
            // Past the last icon the index wraps: with five names, day 4 becomes 5 and then 0.
            dayNumber = (dayNumber >= this.spriteNamesArray.Length) ? 0 : dayNumber;
        }
        if (dayNumber < this.spriteNamesArray.Length) {
            string c = this.spriteNamesArray[dayNumber];
            UISprite sprite = GetComponent<UISprite> ();
            // A null or empty name hides the sprite's object instead.
            if (c != null && ! c.Equals(string.Empty)) {
                sprite.spriteName = c;
            }
            else {
                sprite.gameObject.SetActive(false);
            }
        }
	}

	public void ForrestReset() {
		OnEnable ();
	}
}
