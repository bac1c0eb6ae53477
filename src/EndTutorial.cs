using UnityEngine;

public class EndTutorial : MonoBehaviour {

	public string localizationKey = "your_turn";
	
	void OnTriggerEnter() {
		//Indicamos que ya no puede volver a ser usuario nuevo
		PlayerPrefs.SetInt("UserHasEndTutorial", 0);
		PlayerSaveGame.GetInstance().SetTutorialComplete(true);
		
		//Ya no queremos que aparezca el mensaje en el modo mapa
		if(!MapLevelManager.Instance.modeMap && !string.IsNullOrEmpty(localizationKey)) {
			// In map mode or with an empty key, only the PlayerPrefs flag is written: no
			// analytics, no slowdown and no speed change.
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackEndTutorial();
			GUIManager guiManager = GUIManager.GetInstance();	
			guiManager.SlowDownTime(0, 0.3f);
			guiManager.AddJennyText(Localization.Get(localizationKey));
			LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();
			// Both speeds are set to 14 so the run that follows starts at that speed.
			levelManager.forrestInitialSpeed = 14f;
			levelManager.startingVelocity = 14f;
		}
	}

	
}
