using UnityEngine;

/// <summary>
/// On the main camera: the step from the menu to the run. Until StartGame the camera stays where
/// the scene put it and the runner stands still; touches are read from ProgramInputsReading on.
/// </summary>
public class InitialTransition : MonoBehaviour {

	void Awake () {
		GetComponent<SmoothCamera>().enabled = false;
		GetComponent<ManagerInput>().enabled = false;
	}

	public void ProgramInputsReading () {
		GetComponent<ManagerInput>().enabled = true;
	}

	/// <summary>
	/// CharactersManager calls this after it has swapped the character, so the runner and its
	/// shadow follow the new model.
	/// </summary>
	public void RefreshSelectedCharacter () {
		SceneAssembler sceneAssembler = SceneAssembler.GetInstance();
		sceneAssembler.GetForrestControlScript().SetUsedAnimator(sceneAssembler.GetForrestAnimator());

		GameObject shadow = sceneAssembler.GetForrestShadow();
		if (shadow != null) {
			shadow.GetComponent<ShadowBehaviour>().UpdateRootTransform();
		}
	}

	/// <summary>
	/// Starts the run: the per-run records are taken first, while they still hold the state from
	/// before it; then the HUD, the runner and the camera. With startWithSolrenia the rival that
	/// FacebookGuyManager has waiting appears at once, not only when the score nears the rival's.
	/// </summary>
	public void StartGame (bool startWithSolrenia) {
		SceneAssembler sceneAssembler = SceneAssembler.GetInstance();

		SFGameOverCompleteInfoManager.Instance.StartGame();
		MissionProgressData.Instance.SaveInitialState();
		PlayerSaveGame saveGame = sceneAssembler.GetSaveGame();
		saveGame.SetNumberOfGames(saveGame.GetNumberOfGames() + 1);
		AnalyticsManager.GetInstance().StartRun();
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackStartGame();
		TrackingManager.GetInstance().RaceStart();
		// The continue price and the video continue are per run.
		SFContinueVideoManager.Instance.Reset();
		NewVideoManager.Instance.ContinueRewardedOnThisRun = false;

		// The character can no longer change, so the other loaded models go.
		sceneAssembler.GetCharactersManager().RemoveUnusedCharacters();

		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_HUD);

		sceneAssembler.GetForrestAnimator().SetInteger(Constants.MECANIM_PARAM_ANIMATION_STATE, 1);
		// ForrestControl disables itself in Awake; enabling it also signs it up for touches.
		sceneAssembler.GetForrestControlScript().enabled = true;

		SmoothCamera smoothCamera = sceneAssembler.GetSmoothCameraScript();
		smoothCamera.RestoreDefaultCameraPosition(true);
		smoothCamera.enabled = true;

		if (startWithSolrenia) {
			FacebookGuyManager.Instance.SpawnNow();
		}
	}
}
