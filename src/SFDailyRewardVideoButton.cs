/*
 * Button that stores a reward for its prize and opens the reward video menu, but only while the
 * daily video reward hasn't been given and the reward-video manager is enabled.
 */
using UnityEngine;

public class SFDailyRewardVideoButton : MonoBehaviour {
	// What the video pays (coins, bonbons), handed to the manager that pays it.
	public Vector3 prize;

	void OnEnable() {
		Init();
	}
	
	void Start() {
		Init();
	}
	
	public void LoadVideo() {
		// The reward is stored before the menu opens and carries this GameObject's name and the
		// prize vector.
		if(!SFDailyRewardVideoManager.Instance.AlreadyRewarded() && SFDailyRewardVideoManager.Instance.IsEnabled()) {
			SFDailyRewardVideoManager.Instance.StoreReward = new StoreRewardDAO(StoreRewardDAO.TYPE_DAILY_VIDEO, name, string.Empty, prize, StoreRewardDAO.DEFAULT_SPRITE_ICON, null, false);
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_REWARD_VIDEO);
		}
	}
	
	private void Init() {
		bool alreadyViewed = SFDailyRewardVideoManager.Instance.AlreadyRewarded();
		
		if(alreadyViewed) {
		}
	}
	
}
