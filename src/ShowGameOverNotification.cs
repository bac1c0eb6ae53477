/*
 * Every frame it adds up the rewards waiting to be collected, one more when a daily challenge
 * reward is available, and the open challenges. It shows the total on the badge and enables or
 * disables every child widget together.
 */
using UnityEngine;

public class ShowGameOverNotification : MonoBehaviour {

    public UILabel numberLabel;

	// Update is called once per frame
	void Update () {
        int count = PlayerSaveGame.GetInstance().GetRewardsToCollect().Count;

        if (PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable())
        {
            count++;
        }

        int challengesCount = FacebookGameChallengeManager.Instance.GetOpenedChallenges()!= null ? FacebookGameChallengeManager.Instance.GetOpenedChallenges().Count:0;
        count += challengesCount;

		// The badge also stays hidden while the stored tutorial flag equals the value checked
		// here; the flag defaults to 0. While hidden, the label keeps its last text.
		bool show = count > 0  && PlayerPrefs.GetInt ("UserHasEndTutorial",0)!=23;
		if(show)
        {
            numberLabel.text = string.Empty + count;
        }
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            widget.enabled = show;
        }
	}
}
