using UnityEngine;

public class SFDailyRewardVideoButton : MonoBehaviour {
	void OnEnable() {
		Init();
	}
	
	void Start() {
		Init();
	}
	
	/// <summary>
	/// Opens the reward video menu only while the reward is enabled and not yet claimed today.
	/// </summary>
	public void LoadVideo() {
		if(!SFDailyRewardVideoManager.Instance.AlreadyRewarded() && SFDailyRewardVideoManager.Instance.IsEnabled()) {
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_REWARD_VIDEO);
		}
	}
	
	/// <summary>
	/// Runs on both Start and OnEnable so the state is refreshed each time the button reappears.
	/// </summary>
	private void Init() {
		bool alreadyViewed = SFDailyRewardVideoManager.Instance.AlreadyRewarded();
		
		if(alreadyViewed) {
		}
	}
	
}
