/*
 * Builds the pause screen and reports pause entry and exit to analytics. When the map mode flag is
 * on, OnEnable swaps the missions panel for the progress panel and reads the current pedestal into
 * actualPedestal. It then writes the level-type title and the three goal numbers, and marks stars
 * for feathers already collected. Last it calls FillFeathersProgress, which reads actualPedestal,
 * so that method must run after OnEnable has set it.
 */
using UnityEngine;

public class GUIPause : MonoBehaviour {
	private const string GOAL_NOT_ACHIEVED = "EstrellaNegra";
	private const string GOAL_ACHIEVED = "EstrellaDorada";

	public UIWidget missionsContainer;
	public UIWidget progressContainer;

	public UIWidget objetive1;
	public UIWidget objetive2;
	public UIWidget objetive3;

	public UILocalize levelType;

	public GameObject objetiveSpriteContainer;

	public UISprite line1;
	public UISprite circle1;
	public UISprite shrimp1;
	public UISprite line2;
	public UISprite circle2;
	public UISprite shrimp2;
	public UISprite line3;
	public UISprite circle3;
	public UISprite shrimp3;

	private PedestalBridge actualPedestal;

	void OnEnable() {
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackPauseEnter ();
		if (MapLevelManager.Instance.modeMap) {
			this.missionsContainer.gameObject.SetActive (false);
			this.progressContainer.gameObject.SetActive (true);
			this.actualPedestal = MapLevelManager.Instance.pedestal;
			
			int goalIndex = actualPedestal.GetMaxFeathersCollected();
			// Maps the feather count onto a valid index of goal: 3 becomes 2 (the last goal) and
			// -1 becomes 0, while 0, 1 and 2 pass through unchanged.
			goalIndex = goalIndex == 3 ? 2 : goalIndex;
			goalIndex = goalIndex == -1 ? 0 : goalIndex;

			FillUI.UpdateTitle (
				string.Format( Localization.Get(actualPedestal.levelType.ToString()), actualPedestal.goal[goalIndex] ),
				this.levelType.gameObject, false, "Content_label");

			FillUI.UpdateTitle(((int)actualPedestal.goal.x).ToString(), this.objetive1.gameObject, false, "Objetive_label");
			FillUI.UpdateTitle(((int)actualPedestal.goal.y).ToString(), this.objetive2.gameObject, false, "Objetive_label");
			FillUI.UpdateTitle(((int)actualPedestal.goal.z).ToString(), this.objetive3.gameObject, false, "Objetive_label");

			GUIManager.GetInstance().SetSpriteByLevelType(this.objetiveSpriteContainer, actualPedestal.levelType, "ObjetiveIcon");

			int progress = actualPedestal.GetMaxFeathersCollected();
			// Each branch marks the first N stars for N feathers collected; other values leave the
			// sprites as they are.
			if(progress == 1) {
				this.shrimp1.spriteName = GOAL_ACHIEVED;
			} else if(progress == 2) {
				this.shrimp1.spriteName = GOAL_ACHIEVED;
				this.shrimp2.spriteName = GOAL_ACHIEVED;
			} else if(progress == 3) {
				this.shrimp1.spriteName = GOAL_ACHIEVED;
				this.shrimp2.spriteName = GOAL_ACHIEVED;
				this.shrimp3.spriteName = GOAL_ACHIEVED;
			}

			FillFeathersProgress();
		}
	}
	
	public void OnDisable() {
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackPauseExit ();
	}

	public void FillFeathersProgress() {
		float[] percent = new float[3];
		// Levels of type DONT_TOUCH_GROUND are scored on maxTargetCounter, all others on the
		// running targetCounter.
		float targetCounter = (actualPedestal.levelType == Pedestal.LevelType.DONT_TOUCH_GROUND) ? MapLevelManager.Instance.maxTargetCounter: MapLevelManager.Instance.targetCounter;

		percent = MapLevelManager.Instance.PercentagesByGoal (targetCounter, actualPedestal.goal);
		
		line1.fillAmount = percent[0] < 0.3f ? percent[0] / 0.3f : 1.0f;
		circle1.fillAmount = percent[0] < 0.3f ? 0f : (percent[0] - 0.3f) / 0.7f;
		// Needs an exact 1.0f, so the star is only marked once the goal is fully reached.
		if(percent[0] == 1.0f) {
			this.shrimp1.spriteName = GOAL_ACHIEVED;
		}
		
		line2.fillAmount = percent[1] < 0.1f ? percent[1] / 0.1f : 1.0f;
		circle2.fillAmount = percent[1] < 0.1f ? 0f : (percent[1] - 0.1f) / 0.9f;
		if(percent[1] == 1.0f) {
			this.shrimp2.spriteName = GOAL_ACHIEVED;
		}
		
		line3.fillAmount = percent[2] < 0.1f ? percent[2] / 0.1f : 1.0f;
		circle3.fillAmount = percent[2] < 0.1f ? 0f : (percent[2] - 0.1f) / 0.9f;
		if(percent[2] == 1.0f) {
			this.shrimp3.spriteName = GOAL_ACHIEVED;
		}
	}
}
