/*
 * On enable, colors a row of day backgrounds and relabels them from the day number, the waiting
 * state and the reward-available flag. Index i is compared with the day number. Earlier days turn
 * green with a tick, and so does the current day when it is waiting and no reward is available.
 * Otherwise the current day is white, the next day is orange in that waiting case, and the rest
 * are grey.
 */
using UnityEngine;
using System.Collections.Generic;

public class FillGUIDailyChallengeRefreshDayBackground : MonoBehaviour {

	private const string START_WITH_DAY_REWARD = "DayReward";
	private const string COMPLETED_TICK_SPRITE_NAME = "TickSprite";
	
	public UISprite[] backgrounds;

	/// <summary>
	/// Built once, with one label per background in the same order, so indexes line up with
	/// backgrounds.
	/// </summary>
	private List<UILocalize> dayLabels;

	void OnEnable() {
		InitDayRewards ();
		int dayNumber = NewDailyChallengeManager.Instance.GetDayNumber();
		// Showed day number is the present day...
		bool waiting = NewDailyChallengeManager.Instance.IsActualPhraseWaiting();
		bool collected = PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable();
        for (int i = 0; i < backgrounds.Length; i++) {
            Color resultColor = Constants.COLORS[2]; // Grey
			if (dayNumber == i) {
				if (! waiting || collected) {
					resultColor = Constants.COLORS[3]; // White
				}
				else {
                    resultColor = Constants.COLORS[1]; // Green
                    // Ticks are switched on here and never switched off in this method.
                    ObjectFinder.FindGameObject(backgrounds[i].gameObject, COMPLETED_TICK_SPRITE_NAME, true).SetActive(true);
				}
			}
			else if (dayNumber > i) {
				// Completed with the reward...
                resultColor = Constants.COLORS[1]; // Green
                ObjectFinder.FindGameObject(backgrounds[i].gameObject, COMPLETED_TICK_SPRITE_NAME, true).SetActive(true);
			}
			else if (i == (dayNumber + 1) && waiting && !collected) {
				resultColor = Constants.COLORS[0]; // Orange
			}
			else {
				// Upcoming day
                resultColor = Constants.COLORS[2]; // Grey
			}
			backgrounds[i].color = resultColor;
			UILocalize label = dayLabels[i];
			// The current index gets the "today" key; others get day_N, one-based, so index 2
			// becomes day_3.
			label.key = (dayNumber == i ? "today" : "day_" + (i+1));
			label.OnLocalize();
		}
	}

	public void InitDayRewards() {
		if (this.dayLabels == null) {
			this.dayLabels = new List<UILocalize>();
			foreach (UISprite backg in backgrounds) {
				UILocalize label = backg.GetComponentInChildren<UILocalize>();
				dayLabels.Add(label);
			}
		}
	}

	public void ForrestReset() {
		OnEnable ();
	}
}
