/*
 * Loads a scene by number, either directly or through SceneAssembler.ResetScene, optionally after
 * showing a loading screen for half a second. The target and a start-playing flag are held in
 * fields so the delayed Invoke can read them, and each Invoke method clears them after use.
 */
using UnityEngine;

public class ChangeSceneManager : MonoBehaviour {
	private const int NOT_INIT = -1;

	private static ChangeSceneManager _instance;
	/// <summary>
	/// Before Awake runs this creates a game object carrying the component and returns that
	/// instance.
	/// </summary>
	public static ChangeSceneManager Instance {
		get {
			if(_instance == null){
				_instance = new GameObject("ChangeSceneManager").AddComponent<ChangeSceneManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// NOT_INIT means no change is pending; the Invoke methods load nothing when they see it.
	/// </summary>
	private int sceneToCharge = NOT_INIT;
	private bool setStartPlaying;

	void Awake() {
		// Keeps the object across scene loads and points Instance at the object Unity created,
		// including one placed in a scene.
		DontDestroyOnLoad(this);
		_instance = this;
	}

	public void ChangeScene(Constants.Scenes targetScene,bool showLoading = true,bool startPlaying = false) {
		// A second call before the half second passes overwrites the target, so only the latest
		// request loads.
		sceneToCharge = (int)targetScene;
		setStartPlaying = startPlaying;
		if(showLoading){
			GUIManager.GetInstance().ShowLoadingLevel();			
			Invoke("ChangeSceneInvoke",0.5f);
		}else{
			ChangeSceneInvoke();
		}
	}

	public void ChangeSceneAndReset(Constants.Scenes targetScene,bool showLoading = true,bool startPlaying = false) {
		sceneToCharge = (int)targetScene;
		setStartPlaying = startPlaying;
		if(showLoading){
			GUIManager.GetInstance().ShowLoadingLevel();			
			Invoke("ChangeSceneAndResetInvoke",0.5f);
		}else{
			ChangeSceneAndResetInvoke();
		}
	}

	public void ChangeSceneInvoke() {
		if(sceneToCharge != NOT_INIT){
			if(setStartPlaying){
				// Sets the save flag that CheckMapStartPlaying reads in Start to begin a run right
				// away.
				PlayerSaveGame.GetInstance().SetStartPlay(true);
			}
			Application.LoadLevel(sceneToCharge);
		}
		sceneToCharge = NOT_INIT;
		setStartPlaying = false;
	}

	public void ChangeSceneAndResetInvoke() {
		if(sceneToCharge != NOT_INIT){
			if(setStartPlaying){
				PlayerSaveGame.GetInstance().SetStartPlay(true);
			}
			SceneAssembler.GetInstance().ResetScene(sceneToCharge);
		}
		sceneToCharge = NOT_INIT;
		setStartPlaying = false;
	}
}
