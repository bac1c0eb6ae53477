/*
 * Every frame, enables or disables this object's and its children's widgets to match whether a
 * daily challenge reward is waiting.
 */
using UnityEngine;

public class ShowDailyChallengeRewardAvailable : MonoBehaviour {

	void Update () {
		bool show =PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable();
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>()) {
			widget.enabled = show;
		}
	}
}
