/*
 * Button that requests a rewarded video with the reward type and amount set on this component.
 */
using UnityEngine;

public class VideoRewardButton : MonoBehaviour {

	public NewVideoManager.VideoReward reward;
	public int rewardAmount;

	public void ShowVideo () {
		NewVideoManager.Instance.ShowVideo (reward, rewardAmount);
	}
}
