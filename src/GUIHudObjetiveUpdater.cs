/*
 * In map mode, shows three goal indicators, each a line that fills and then a circle, with a star
 * that turns gold when its goal is reached. Start hides the object outside map mode. Otherwise it
 * gilds stars the pedestal already earned, caches the goal sounds and, the first time a timed or
 * distance level is played, schedules a slowdown and then tutorial text. Each frame Update reads
 * per-goal percentages from MapLevelManager, and TurnOnShrimp plays the effect and sound once per
 * newly reached star.
 */
using UnityEngine;

public class GUIHudObjetiveUpdater : MonoBehaviour {

	public TweenScale multiplier;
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
	private SoundManager soundManager;
	private AudioClip[] soundClips;

	private const string GOAL_NOT_ACHIEVED = "EstrellaNegra";
	private const string GOAL_ACHIEVED = "EstrellaDorada";

	void Start () {
		if (!MapLevelManager.Instance.modeMap) {
			gameObject.SetActive(false);
		} else {

			actualPedestal = MapLevelManager.Instance.pedestal;
			GUIManager.GetInstance ().SetSpriteByLevelType(gameObject, actualPedestal.levelType, "ObjetiveIcon");
			// Stars earned before are gilded quietly, with no particles or sound; a value outside
			// 1 to 3 leaves all three black. For example, 2 gilds shrimp1 and shrimp2.
			int shrimpNumber = actualPedestal.GetMaxFeathersCollected();
			if(shrimpNumber == 1){
				shrimp1.spriteName = GOAL_ACHIEVED;
			}else if(shrimpNumber == 2){
				shrimp1.spriteName = GOAL_ACHIEVED;
				shrimp2.spriteName = GOAL_ACHIEVED;
			}else if(shrimpNumber == 3){
				shrimp1.spriteName = GOAL_ACHIEVED;
				shrimp2.spriteName = GOAL_ACHIEVED;
				shrimp3.spriteName = GOAL_ACHIEVED;
			}

			soundManager = SceneAssembler.GetInstance ().GetSoundManagerScript ();
			// TurnOnShrimp is called with indices 1 to 3, so the stars map to goalAchieved2
			// through goalAchieved4.
			soundClips = new AudioClip[4];
			soundClips [0] = soundManager.goalAchieved1;
			soundClips [1] = soundManager.goalAchieved2;
			soundClips [2] = soundManager.goalAchieved3;
			soundClips [3] = soundManager.goalAchieved4;

			// ShowTutorial sets this pref to 1, so the hint appears once. It only appears when
			// levelTime or levelDistance differs from -1.
			if(PlayerPrefs.GetInt("explain_time", 0) != 1){
				if (actualPedestal.levelTime != -1 || actualPedestal.levelDistance != -1){
					// The slowdown at 3.5 s starts before the tutorial text at 4 s.
					Invoke("SlowDownTime", 3.5f);
					Invoke("ShowTutorial", 4);
				}
			}
		}
	}

	public void SlowDownTime () {
		GUIManager.GetInstance().SlowDownTime(0, 0.3f);
	}

	public void ShowTutorial () {
		GUIManager.GetInstance().AddJennyText(Localization.Get("explain_time"), multiplier);
		PlayerPrefs.SetInt("explain_time", 1);
	}

	void Update(){
		float targetCounter = MapLevelManager.Instance.targetCounter;
		float[] percentage = new float[3];
		percentage = MapLevelManager.Instance.PercentagesByGoal (targetCounter, actualPedestal.goal);
				
		line1.fillAmount = (percentage [0] < 0.3f)? percentage [0] / 0.3f : 1;
		circle1.fillAmount = (percentage [0] < 0.3f)? 0 : (percentage [0] - 0.3f) / (1 - 0.3f);
		// Only an exact value of 1 lights the star.
		if(percentage [0] == 1){
			TurnOnShrimp(shrimp1, 1);
		}
		
		// Goals two and three split at 10% instead of 30%.
		line2.fillAmount = (percentage [1] < 0.1f)? percentage [1] / 0.1f : 1;
		circle2.fillAmount = (percentage [1] < 0.1f)? 0 : (percentage [1] - 0.1f) / (1 - 0.1f);	
		if(percentage [1] == 1){
			TurnOnShrimp(shrimp2, 2);
		}
		
		line3.fillAmount = (percentage [2] < 0.1f)? percentage [2] / 0.1f : 1;
		circle3.fillAmount = (percentage [2] < 0.1f)? 0 : (percentage [2] - 0.1f) / (1 - 0.1f);
		if(percentage [2] == 1){
			TurnOnShrimp(shrimp3, 3);
		}

	}

	public void TurnOnShrimp(UISprite shrimp, int index){
		// Checking the sprite name keeps repeated per-frame calls from replaying the effect,
		// including for stars gilded in Start.
		if(shrimp.spriteName != GOAL_ACHIEVED) {
			shrimp.spriteName = GOAL_ACHIEVED;
			shrimp.particleSystem.Play();
			SoundManager.PlayOneShot (soundClips[index]);
		}
	}
}
