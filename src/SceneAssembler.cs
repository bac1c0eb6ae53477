/*
 * Acts as one lazily created hub for the gameplay scene. It resolves layer indices once, and it
 * finds scene components by tag or on the main camera the first time they are asked for, then
 * caches them. It also holds references that other code registers through setters, and forwards
 * coin, score, mile, multiplier and scenery calls to the save game. Callers reach it through
 * GetInstance, which builds the object and runs init. ResetAll resets registered objects, commits
 * the save game if dirty and drops the instance, so the next GetInstance after a scene load starts
 * with empty caches, while the static flags live on the type and outlast it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneAssembler
{
	/// <summary>
	/// Filled by init from LayerMask.NameToLayer; each holds -1 if the project defines no layer
	/// with that name.
	/// </summary>
	[System.NonSerialized]
	public int obstacleLayerIndex;
	[System.NonSerialized]
	public int roadLayerIndex;
	[System.NonSerialized]
	public int triggerLayerIndex;
	[System.NonSerialized]
	public int coinLayerIndex;
	[System.NonSerialized]
	public int powerUpsLayerIndex;
	[System.NonSerialized]
	public int playerLayerIndex;
	[System.NonSerialized]
	public int coinTargetLayerIndex;
	[System.NonSerialized]
	public int facebookGuyLayerIndex;
	[System.NonSerialized]
	public int dailyChallengueLayerIndex;
	[System.NonSerialized]
	public int physicsObjectsLayerIndex;
	
	[System.NonSerialized]
	public int boxOfChocolates;
	
	
	//Used for App.targetFrameRate in init.
	public const int MAX_FPS = 60;
	public const int MIN_FPS_TO_IMPROVE_PERFORMANCE = 55;
	
	/// <summary>
	/// Per-run objects reset by ResetAllResettableObjects; this list is emptied after each pass, so
	/// its members must register again, while resettablePermanentObjects is kept and reset on every
	/// pass that runs.
	/// </summary>
	private List<IReset> resettableObjects = new List<IReset>();
	private List<IReset> resettablePermanentObjects = new List<IReset>();
	private Transform forrestTransform;
	private Transform coinsTarget;
	/// <summary>
	/// Cached lookups filled by the matching getters; Unity's overloaded == makes a destroyed
	/// component compare equal to null, so a getter searches again once its object is destroyed.
	/// </summary>
	private ForrestControl forrestControlScript;
	private FacebookGuyControl facebookGuyControlScript;
	private ForrestCollisionFilter forrestCollisionScript;
	private EffectsManager effectsManager;
	private CharactersManager charactersManager;
	private ItemsManager itemsManager;
	private Animator forrestAnimator;
	private AnchoragesManager anchorageManager;
	private Renderer characterRenderer;
	private Score scoreScript;
	private InitialTransition initialTransitionScript;
	private ManagerInput managerInputScript;
	private LevelManager levelManagerScript;
	private SmoothCamera smoothCameraScript;
	private ForrestModuleGeneratorManager moduleGeneratorScript;
	private ForrestSetGeneratorManager mSetGeneratorManager;
	private PowerupCounterManager powerupCounterManager;
	private SoundManager soundManagerScript;
	private GameObject mainCharacter;
	private GameObject facebookGuyCharacter;
	private SetFieldOfView setFieldOfView;
	private Camera mainCamera;
	private Init initSCript;
	private MultiplierLabelUpdate multiplierLabelUpdate;
	private GPGSManager gpgsManager;
	
	
	/// <summary>
	/// Filled on first use by GetSaveGame; every save-game forward below goes through it.
	/// </summary>
	private PlayerSaveGame mPlayerSaveGame;
	
	
	/// <summary>
	/// Static, so these flags are not cleared by ResetInstance; ResetScene clears
	/// thereIsAPowerupActive itself.
	/// </summary>
	public static bool thereIsAPowerupActive;
	public static bool pause;
	
	
	//Scenery references
	private ShrimpNet shrimpNet;

	/// <summary>
	/// Previous best score, stored by SetMaxScore just before a new best replaces it; stays -1
	/// until a run beats the saved best.
	/// </summary>
	[System.NonSerialized]
	public int lastMaxScore = -1;
	
	/// <summary>
	/// First-call latches: GetNewCharacterSeen computes newCharacterSeen only on its first call,
	/// and SetNewCharacterSeen writes the count to PlayerPrefs at most once per instance.
	/// </summary>
	private bool newCharacterSeenFirstGet = true;
	private bool newCharacterSeenFirstSet = true;
	private bool newCharacterSeen;

	private LoadSceneryAtrezzo loadSceneryAtrezzo;

	private GameObject utilsAndEffects;
	private GameObject confetti;
	private GameObject shrimpNetTrigger;
	private GameObject forrestShadow;
	private GameObject bench;
	private AudioSource ambientSound;
	private Animator sparrowAnimator;
	
	// This class is a Singleton.
	private static SceneAssembler instance = null;
	/// <summary>
	/// Runs init on the new object before returning it, so layer indices and the frame-rate cap are
	/// set before any caller uses it; after ResetInstance the next call builds a fresh object with
	/// empty caches.
	/// </summary>
	public static SceneAssembler GetInstance()
	{
		if (instance == null)
		{
			instance = new SceneAssembler();
			instance.init();
		}
		return instance;
	}	
	
	/// <summary>
	/// Drops the static reference only; an old object still held by a caller keeps its caches.
	/// </summary>
	public static void ResetInstance() {
		instance = null;
	}	
	
	public void init()
	{
		obstacleLayerIndex = LayerMask.NameToLayer("Obstacles");
		roadLayerIndex = LayerMask.NameToLayer("Road");
		triggerLayerIndex = LayerMask.NameToLayer("Triggers");
		coinLayerIndex = LayerMask.NameToLayer("Coins");
		powerUpsLayerIndex = LayerMask.NameToLayer("Powerups");
		playerLayerIndex = LayerMask.NameToLayer("Player");
		coinTargetLayerIndex = LayerMask.NameToLayer("CoinTarget");
		facebookGuyLayerIndex = LayerMask.NameToLayer("FacebookGuy");
		dailyChallengueLayerIndex = LayerMask.NameToLayer("DailyChallenge");
		physicsObjectsLayerIndex = LayerMask.NameToLayer("PhysicsObjects");
		
		//Limıtar los frames máximos a 60
		Application.targetFrameRate = MAX_FPS;
	}

	/// <summary>
	/// A duplicate registration is ignored, so each object is reset at most once per pass.
	/// </summary>
	public void AddResettableObject(IReset resettableObject) {
		if (!resettableObjects.Contains(resettableObject)) {
			resettableObjects.Add(resettableObject);
		}
	}
	
	public void AddResettablePermanentObject(IReset resettablePermanentObject) {
		if (!resettablePermanentObjects.Contains(resettablePermanentObject)) {
			resettablePermanentObjects.Add(resettablePermanentObject);
		}
	}
	
	/// <summary>
	/// Resets per-run objects first and permanent ones second, then empties only the per-run list;
	/// nothing runs when no per-run object is registered.
	/// </summary>
	public void ResetAllResettableObjects()
	{
		if (resettableObjects.Count > 0) {
			foreach (IReset resettableObject in resettableObjects) {
				resettableObject.ForrestReset();
			}
			foreach(IReset resettablePermanentObject in resettablePermanentObjects){
				resettablePermanentObject.ForrestReset();
			}
			
			resettableObjects.Clear();
		}
	}
	
	public void RemoveResettableObject(IReset resettableObject) {
		resettableObjects.Remove(resettableObject);
	}
	
	/// <summary>
	/// In the splash scene it skips the search and returns whatever is cached (null on a fresh
	/// instance). Elsewhere it finds the Player-tagged object once and stores it in mainCharacter
	/// for the other player getters. When none exists it logs a warning rather than an error.
	/// </summary>
	public Transform GetForrestTransform() {
		if ((Application.loadedLevelName != "SplashScene") && forrestTransform == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			if (mainCharacter != null) {
				forrestTransform = mainCharacter.transform;
			}
			if (forrestTransform == null) {
				Debug.LogWarning("SceneAssembler: forrestTransform is null. Is not there a tagged gameobject 'Player'? if you are in map doesn't matter");
			}
		}
		return forrestTransform;
	}
	
	/// <summary>
	/// Logs an error only when a Player object is found without the component; with no Player
	/// object at all it returns null silently.
	/// </summary>
	public ForrestControl GetForrestControlScript() {
		if ((Application.loadedLevelName != "SplashScene") && forrestControlScript == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			
			if (mainCharacter != null) {
				forrestControlScript = mainCharacter.GetComponent<ForrestControl>();
				if (forrestControlScript == null) {
					Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": forrestControlScript is null. Is not there a tagged gameobject 'Player' or ForrestControl component is missing?");
				}
			}
		}
		return forrestControlScript;
	}

	/// <summary>
	/// Tries the controls in order: ForrestControl on the player transform, then TutorialControl,
	/// then InputGameObject cast with as, so a component that does not implement IPlayerControl
	/// yields null.
	/// </summary>
	public IPlayerControl GetPlayerControl() {
		IPlayerControl playerControl = null;
		
		Transform tr = GetForrestTransform();
		ForrestControl fc = tr.GetComponent<ForrestControl>();
		if (fc == null) {
			playerControl = tr.GetComponent<TutorialControl>();
		}
		else {
			playerControl = fc;
		}
		
		if (playerControl == null) {
			playerControl = tr.GetComponent<InputGameObject>() as IPlayerControl;
		}
		return playerControl;
	}

	/// <summary>
	/// Also searches in the splash scene, unlike the player getters, and logs an error when the
	/// lookup ends empty, whether the tagged object or its component is absent.
	/// </summary>
	public FacebookGuyControl GetFacebookGuyControlScript() {
		if ( facebookGuyControlScript == null) {
			if (facebookGuyCharacter == null) {
				facebookGuyCharacter = GameObject.FindWithTag("FacebookGuy");
			}
			if (facebookGuyCharacter != null) {
				facebookGuyControlScript = facebookGuyCharacter.GetComponent<FacebookGuyControl>();
			}
			if (facebookGuyControlScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": facebookGuyControlScript is null. Is not there a tagged gameobject 'FacebookGuy' or FacebookGuyControl component is missing?");
			}
		}
		return facebookGuyControlScript;
	}
	
	/// <summary>
	/// Reuses mainCharacter found by any earlier getter; the other player-component getters below
	/// follow the same pattern.
	/// </summary>
	public ForrestCollisionFilter GetForrestCollisionScript() {
		if (forrestCollisionScript == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			forrestCollisionScript = mainCharacter.GetComponent<ForrestCollisionFilter>();
			if (forrestCollisionScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": forrestCollisionScript is null. Is not there a tagged gameobject 'Player' or ForrestCollisionFilter component is missing?");
			}
		}
		return forrestCollisionScript;
	}
	
	public EffectsManager GetEffectsManagerScript() {
		if (effectsManager == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			effectsManager = mainCharacter.GetComponent<EffectsManager>();
			if (effectsManager == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": effectsManager is null. Is not there a tagged gameobject 'Player' or EffectsManager component is missing?");
			}
		}
		return effectsManager;
	}

	public CharactersManager GetCharactersManager() {
		if (charactersManager == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			charactersManager = mainCharacter.GetComponent<CharactersManager>();
			if (charactersManager == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": charactersManager is null. Is not there a tagged gameobject 'Player' or CharactersManager component is missing?");
			}
		}
		return charactersManager;
	}
	
	/// <summary>
	/// Does no search: the animator exists only after SetForrestAnimator, and a null result is
	/// logged on every call.
	/// </summary>
	public Animator GetForrestAnimator() {
		if (forrestAnimator == null) {
			Debug.Log("*** FORREST ANIMATOR IS NULL ****" );
		}
		return forrestAnimator;
	}

	public void SetForrestAnimator(Animator fAnimator) {
		forrestAnimator = fAnimator;
	}
	
	/// <summary>
	/// forceUpdate re-reads the component even when one is cached; the lookup goes through
	/// forrestAnimator, so SetForrestAnimator must have run first.
	/// </summary>
	public AnchoragesManager GetAnchoragesManager(bool forceUpdate) {
		if (forceUpdate || anchorageManager == null) {
			anchorageManager = forrestAnimator.GetComponent<AnchoragesManager>();
			if (anchorageManager == null) {
				Debug.LogError("There is a problem with anchorageManager, is null.");
			}
		}

		return anchorageManager;
	}
	
	/// <summary>
	/// Takes the first Renderer on the animator's object or its children; once cached it is not
	/// refreshed when a different animator is set.
	/// </summary>
	public Renderer GetCharacterRenderer() {
		if (characterRenderer == null) {
			characterRenderer = GetForrestAnimator().transform.GetComponentInChildren<Renderer>();
		}
		return characterRenderer;
	}

	public ItemsManager GetItemsManager() {
		if (itemsManager == null) {
			if (mainCharacter == null) {
				mainCharacter = GameObject.FindWithTag("Player");
			}
			itemsManager = mainCharacter.GetComponent<ItemsManager>();
			if (itemsManager == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": characterItems is null. Is not there a tagged gameobject 'Player' or CharacterItemsManager component is missing (in his childs)?");
			}
		}
		return itemsManager;
	}

	/// <summary>
	/// Found through the Score tag, not on the player or the camera.
	/// </summary>
	public Score GetScoreScript() {
		if (scoreScript == null) {
			GameObject score = GameObject.FindWithTag("Score");
			if (score != null) {
				scoreScript = score.GetComponent<Score>();
			}
			if (scoreScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": scoreScript is null. Is not there a tagged gameobject 'Score' or Score component is missing?");
			}
		}
		return scoreScript;
	}
	
	/// <summary>
	/// The camera-based getters below cache Camera.main in mainCamera, so a new main camera is not
	/// picked up until the cached one is destroyed.
	/// </summary>
	public InitialTransition GetInitialTransitionScript() {
		if (initialTransitionScript == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			initialTransitionScript = mainCamera.GetComponent<InitialTransition>();
			if (initialTransitionScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": initialTransitionScript is null. Is not there a main camera or InitialTransition component is missing?");
			}
		}
		return initialTransitionScript;
	}
	
	/// <summary>
	/// When no main camera exists this getter returns null without logging.
	/// </summary>
	public ManagerInput GetManagerInputScript() {
		if (managerInputScript == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			if (mainCamera != null) {
				managerInputScript = mainCamera.GetComponent<ManagerInput>();
				if (managerInputScript == null) {
					Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": managerInputScript is null. Is not there a main camera or ManagerInput component is missing?");
				}
			}
		}
		return managerInputScript;
	}
	
	/// <summary>
	/// Logs nothing when the component is missing.
	/// </summary>
	public LevelManager GetLevelManagerScript() {
		if (levelManagerScript == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			levelManagerScript = mainCamera.GetComponent<LevelManager>();
		}
		return levelManagerScript;
	}
	
	public SmoothCamera GetSmoothCameraScript() {
		if (smoothCameraScript == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			smoothCameraScript = mainCamera.GetComponent<SmoothCamera>();
			if (smoothCameraScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": smoothCameraScript is null. Is not there a main camera or SmoothCamera component is missing?");
			}
		}
		return smoothCameraScript;
	}
	
	public ForrestSetGeneratorManager GetSetGeneratorManager() {
		if (mSetGeneratorManager == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			mSetGeneratorManager = mainCamera.GetComponent<ForrestSetGeneratorManager>();
			if (mSetGeneratorManager == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": Set Generator Manager is null. Is not there a main camera or ForrestSetGeneratorManager component is missing?");
			}
		}
		return mSetGeneratorManager;
	}
	
	public ForrestModuleGeneratorManager GetModuleGeneratorScript() {
		if (moduleGeneratorScript == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			moduleGeneratorScript = mainCamera.GetComponent<ForrestModuleGeneratorManager>();
			if (moduleGeneratorScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": moduleGeneratorScript is null. Is not there a main camera or ForrestModuleGeneratorManager component is missing?");
			}
		}
		return moduleGeneratorScript;
	}
	
	public PowerupCounterManager GetPowerupCounterManager() {
		if (powerupCounterManager == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			powerupCounterManager = mainCamera.GetComponent<PowerupCounterManager>();
			if (powerupCounterManager == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": powerupCounterManager is null. Is not there a main camera or PowerupCounterManager component is missing?");
			}
		}
		return powerupCounterManager;
	}
	
	public SetFieldOfView GetSetFieldOfView() {
		if (setFieldOfView == null) {
			if (mainCamera == null) {
				mainCamera = Camera.main;
			}
			setFieldOfView = mainCamera.GetComponent<SetFieldOfView>();
			if (setFieldOfView == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": setFieldOfView is null . Is not there a main camera or SetFieldOfView component is missing?");
			}
		}
		return setFieldOfView;
	}
	
	/// <summary>
	/// Searches the whole scene by type rather than by tag, and caches the result.
	/// </summary>
	public GPGSManager GetGPGSManager() {
		if (gpgsManager == null) {
			gpgsManager = (GPGSManager)GameObject.FindObjectOfType(typeof(GPGSManager));
		}
		return gpgsManager;
	}
	
	/// <summary>
	/// Looks for the object tagged Sound.
	/// </summary>
	public SoundManager GetSoundManagerScript() {
		if (soundManagerScript == null) {
			GameObject soundManager = GameObject.FindWithTag("Sound");
			if (soundManager != null) {
				soundManagerScript = soundManager.GetComponent<SoundManager>();
			}
			if (soundManagerScript == null) {
				Debug.LogError("SceneAssembler - " + Application.loadedLevelName + ": soundManagerScript is null. Is not there a gameObject named Sounds with SoundManager component?");
			}
		}
		return soundManagerScript;
	}
	
	/// <summary>
	/// Matches the saved character ID against the default item list and returns the first match's
	/// name, or null when no item has that ID; LoadDefaultData is called again on each call.
	/// </summary>
	public string GetActualCharacter(){
		int selected = PlayerSaveGame.GetInstance().GetActualCharacterID();
		List<IData> allSelected = GlobalItemManager.Instance.LoadDefaultData();
		string actualCharacter= null;
		foreach(IData forrest in allSelected){
			if(forrest.GetID().Equals(selected))
			{
				actualCharacter = ((IDataDescription)forrest).GetName();
				break;
			}
		}
		return actualCharacter;
	}
	
	/// <summary>
	/// Returns the on-screen temporary value when a label is cached and the caller does not force
	/// the real one, and the saved multiplier otherwise. Only SetMultiplierTemporalValue leaves a
	/// label cached, so until it has found one this returns the saved value.
	/// </summary>
	public int GetMultiplierValue(bool forceRealMultiplierValue)
	{
		int multiplierValue = -1;
		
		if (multiplierLabelUpdate != null && !forceRealMultiplierValue)
		{
			multiplierValue = multiplierLabelUpdate.GetTemporalValue();

		}else{
			multiplierValue = GetSaveGame().GetMultiplier();
		}		
		return multiplierValue;
	}

	/// <summary>
	/// Finds the label by type on first use; with no label in the scene the value is dropped
	/// silently.
	/// </summary>
	public void SetMultiplierTemporalValue(int temporalMultiplier)
	{
		
		if (multiplierLabelUpdate == null)
		{
			multiplierLabelUpdate = (MultiplierLabelUpdate)GameObject.FindObjectOfType(typeof (MultiplierLabelUpdate));

		}
		if (multiplierLabelUpdate != null)
		{
			multiplierLabelUpdate.SetTemporalValue(temporalMultiplier);
		}
	}
	
	/// <summary>
	/// Searches only under the HUD root. It clears the cache after reverting, so GetMultiplierValue
	/// returns the saved multiplier until a new temporary value is set.
	/// </summary>
	public void RevertMultiplierValue()
	{
		
		if (multiplierLabelUpdate == null)
		{
			multiplierLabelUpdate = ObjectFinder.Find<MultiplierLabelUpdate>(GUIManager.GetInstance().GetGenericUIRoot(GUIManager.GUIInterface.GUI_HUD).gameObject)[0];
		}
		if (multiplierLabelUpdate != null)
		{
			multiplierLabelUpdate.RevertMultiplierValue(true);
			multiplierLabelUpdate = null;
		}
	}
	
	/// <summary>
	/// Builds the temporary value from the saved multiplier: plus4 adds before x2 doubles, so a
	/// saved 3 with both active gives (3 + 4) * 2 = 14, not 3 * 2 + 4 = 10. It reads
	/// forrestControlScript directly, so GetForrestControlScript must have run first.
	/// </summary>
	public void UpdateMultiplier() {
		int multiplier = GetMultiplierValue(true);

		if (forrestControlScript.plus4IsActive) {
			multiplier += 4;
		}
		
		if (forrestControlScript.x2TravelDistance) {
			multiplier *= 2;
		}
		
		SetMultiplierTemporalValue(multiplier);
	}
	
	/// <summary>
	/// Returns 0 when no helmet-consumable record exists; the cast expects the record to be an
	/// IDataSimple.
	/// </summary>
	public int GetNumberOfHelmets()
	{
		int number = 0;
		IData helmet = GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalItemManager.DB_ID_NUMBER_OF_HELMETS_CONSUMABLE);
		if (helmet != null) {
			number = ((IDataSimple)helmet).GetAmount();
		}
		return number;
	}

	/// <summary>
	/// Warns rather than erroring when the object is missing, like GetForrestTransform.
	/// </summary>
	public Init GetInit()
	{
		if (initSCript == null)
		{
			GameObject initObject = GameObject.FindWithTag("Init");
			if (initObject != null)
			{
				initSCript = initObject.GetComponent<Init>();
			}
			if (initSCript == null) {
				Debug.LogWarning("SceneAssembler: initSCript is null. Is not there a gameObject tagged Init with Init component?");
			}
		}
		return initSCript;
	}
	
	/// <summary>
	/// Read, add and write back on the save game; a negative amount subtracts.
	/// </summary>
	public void AddCoin(int coinIndex, int amountToIncrement) {
		PlayerSaveGame playerSaveGame = PlayerSaveGame.GetInstance(); 
		int actualAmount = playerSaveGame.GetCoin(coinIndex);
		actualAmount += amountToIncrement;
		playerSaveGame.SetCoin(coinIndex, actualAmount);
	}
	
	/// <summary>
	/// Treats the vector as three coin counts for indices 0 to 2, and the int cast truncates toward
	/// zero; for example (2.7, 0, 5) adds 2, 0 and 5.
	/// </summary>
	public void AddCoins(Vector3 coins) {
		for (int i = 0; i < 3; i++) {
			AddCoin(i, (int)coins[i]);
		}
	}
	
	/// <summary>
	/// ResetAll runs before the reload so the old instance's registered objects and caches are
	/// dealt with first; the flag is cleared after LoadLevel is requested.
	/// </summary>
	public void ResetScene() {
		ResetAll();
		Application.LoadLevel(Application.loadedLevel);
		thereIsAPowerupActive = false;
	}
	
	public void ResetScene(int sceneId) {
		ResetAll();
		Application.LoadLevel(sceneId);
		thereIsAPowerupActive = false;
	}
	
	/// <summary>
	/// Order matters: registered objects are reset while their references still exist, then the
	/// save is committed, then this singleton and the scenery, letter and GUI singletons are reset.
	/// After ResetInstance this method keeps running on the old object, which is no longer the
	/// instance.
	/// </summary>
	public void ResetAll() {
		ResetAllResettableObjects();
		GetSaveGame().CommitIfDirty();
		SceneAssembler.ResetInstance();
		ForrestSceneryManager.GetInstance().ForrestReset();
		DailyChallengeLetter3D.ForrestReset();
		GUIManager.GetInstance().ResetInstance();
	}
	
	/// <summary>
	/// Returns -1 when the id has no record, or when the record is neither IDataUpgradable nor
	/// IItem; an upgradable record yields the value for its current level.
	/// </summary>
	public float GetValue(int id) {
		float value = -1;
		IData data = GlobalItemManager.Instance.GetSavedOrDefaultData(id);
		if (data != null) {
			if (data is IDataUpgradable) {
				IDataUpgradable dataUp = (IDataUpgradable) data;
				value = dataUp.GetItemValue(dataUp.GetLevel());
			}
			else if (data is IItem) {
				IItem item = (IItem) data;
				value = item.GetItemValue();
			}
		}
		return value;
	}
	
	public int GetDataType(int id) {
		return GlobalItemManager.Instance.GetSavedOrDefaultData(id).GetDataType();
	}
	
	public int GetDataSubtype(int id) {
		return GlobalItemManager.Instance.GetSavedOrDefaultData(id).GetDataSubtype();
	}
	
	public void SetPlayerSavedScenery(int actualScenery){
		GetSaveGame().SetActualScenery(actualScenery);
	}
	
	public int GetPlayerSavedScenery(){
	
		return GetSaveGame().GetActualScenery();
	
	}
	
	public void ChangeSkyBox(int newScenery)
	{
		SkyBoxManager.GetInstance().ChangeSkyBox(newScenery);
	}

	public void SetUtilsAndEffects(GameObject utilsAndEffects)
	{
		this.utilsAndEffects = utilsAndEffects;
	}
	
	public GameObject GetUtilsAndEffects()
	{
		return this.utilsAndEffects;
	}
	
	public void SetConfetti(GameObject confetti)
	{
		this.confetti = confetti;
	}
	
	public GameObject GetConfetti()
	{
		return this.confetti;
	}	

	public void SetShrimpNetTrigger(GameObject shrimpNetTrigger)
	{
		this.shrimpNetTrigger = shrimpNetTrigger;
	}
	
	public GameObject GetShrimpNetTrigger()
	{
		return this.shrimpNetTrigger;
	}	
	
	public GameObject GetForrestShadow()
	{
		return this.forrestShadow;
	}

	public void SetForrestShadow(GameObject shadow)
	{
		this.forrestShadow = shadow;
	}	

	public void SetBench(GameObject bench)
	{
		this.bench = bench;
	}
	
	public GameObject GetBench()
	{
		return this.bench;
	}	
	
	public void SetAmbientSound(AudioSource ambientSound)
	{
		this.ambientSound = ambientSound;
	}
	
	public AudioSource GetAmbientSound()
	{
		return this.ambientSound;
	}	

	public void SetSparrowAnimator(Animator sparrowAnimator)
	{
		this.sparrowAnimator = sparrowAnimator;
	}
	
	public Animator GetSparrowAnimator()
	{
		return this.sparrowAnimator;
	}
	
	/// <summary>
	/// Saves only a strictly higher score and keeps the old best in lastMaxScore: with 500 saved,
	/// 800 sets lastMaxScore to 500 and saves 800, while 500 again changes nothing.
	/// </summary>
	public void SetMaxScore (int maxScore)
	{
		if (maxScore > GetSaveGame().GetScore())
		{
			this.lastMaxScore = GetSaveGame().GetScore();
			GetSaveGame().SetScore (maxScore);
		}
	}
	
	public int GetMaxScore()
	{
		return GetSaveGame().GetScore();
	}
	
	public void AddMiles(float mile) {
		GetSaveGame().AddMiles(mile);
	}
	
	public float GetMiles() {
		return GetSaveGame().GetMiles();
	}
	
	/// <summary>
	/// Forwards a picked-up power-up to the set generator found on the main camera.
	/// </summary>
	public void PowerUpCached(IPowerUp powerUp) {
		GetSetGeneratorManager().OnPowerUp(powerUp);
	}
	
	public PlayerSaveGame GetSaveGame() {
		if (mPlayerSaveGame == null) {
			mPlayerSaveGame = PlayerSaveGame.GetInstance();
		}
		return mPlayerSaveGame;
	}	
	
	public Transform GetCoinsTarget() {
		return coinsTarget;
	}
	
	public void SetCoinsTarget(Transform target) {
		this.coinsTarget = target;
	}
	
	/// <summary>
	/// Returns the ID of the first helmet whose description equals Constants.STATE_EQUIPED, or -1
	/// when none matches.
	/// </summary>
	public int GetActualHelmet()
	{
		int idHelmet = -1;
		List<IData> equiped = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET);
		foreach(IData datas in equiped)
		{
			if(((IDataDescription)datas).GetDescription().Equals(Constants.STATE_EQUIPED))
			{
				idHelmet = datas.GetID();
				break;
			}
		}
		return idHelmet;
	}
	
	public void StartGamePlay() {
		StartGamePlay(true);
	}
	
	/// <summary>
	/// Reads the component straight from Camera.main without the cache, and does nothing when
	/// InitialTransition is absent.
	/// </summary>
	public void StartGamePlay(bool startWithSolrenia) {
		Camera cameraMain = Camera.main;
		InitialTransition iT = cameraMain.GetComponent<InitialTransition>();
		if (iT != null) {
			iT.StartGame(startWithSolrenia);
		}
	}

	/// <summary>
	/// AudioListener.pause stops audio globally, so false here silences the game.
	/// </summary>
	public void TurnSound(bool sound)
	{
		AudioListener.pause = !sound;
	}
	
	/// <summary>
	/// The static flag is set even when no ForrestControl is cached; the player is told only if
	/// GetForrestControlScript has already filled the field.
	/// </summary>
	public void SetPause(bool pauseStatus) {
		pause = pauseStatus;
		if (forrestControlScript != null) {
			forrestControlScript.SetPause(pauseStatus);
		}
	}
	
	/// <summary>
	/// Returns 0 and does nothing while the module generator reports a transition. Otherwise it
	/// picks one of the modules FindModulesContains returns for "Respawn" (Random.Range excludes
	/// count, so indices run 0 to count - 1). It instantiates that module at firstModulePosition,
	/// moves it by -size along its own z axis and returns size; a module of size 30 ends 30 units
	/// back from where it was placed.
	/// </summary>
	public float ShowRespawnModule(float firstModulePosition) {
		float size = 0;
		
		//Si nos llamamos dos veces, no hacemos nada
		if (!GetModuleGeneratorScript().ThereIsTransition())
		{
			ForrestModuleGeneratorManager moduleGenerator = GetModuleGeneratorScript();
			
			List<GameObject> modules = moduleGenerator.FindModulesContains ("Respawn");
			
			GameObject module = null;
			
			int count = modules.Count;
			if (modules != null && count > 0)
			{
				module = modules [UnityEngine.Random.Range (0, count)];
			}
			
			if (module != null)
			{				
				size = moduleGenerator.InstantiateModule (module, firstModulePosition);
				GameObject respawnModule = moduleGenerator.GetLastModuleInstantiated();
				respawnModule.transform.Translate(0, 0, -size);
			}
			
		}

		return size;
	}
	
	/// <summary>
	/// The component is taken from the Init object on first use; the ! test uses Unity's
	/// object-to-bool conversion, so a destroyed component is looked up again.
	/// </summary>
	public void LoadFootballAtrezzo() {
		if (!loadSceneryAtrezzo) {
			loadSceneryAtrezzo = GetInit().GetComponent<LoadSceneryAtrezzo>();
		}
		loadSceneryAtrezzo.LoadAtrezzo();
	}
	
	public void UnLoadFootballAtrezzo() {
	
		if (!loadSceneryAtrezzo) {
			loadSceneryAtrezzo = GetInit().GetComponent<LoadSceneryAtrezzo>();
		}
		loadSceneryAtrezzo.UnloadAtrezzo();
	}
	
	//Scenery references.
	public ShrimpNet GetShrimpNet(){
		return this.shrimpNet;
	}
	
	public void SetShrimpNet(ShrimpNet shrimp){
		this.shrimpNet = shrimp;
	}	

	/// <summary>
	/// On the first call the flag is false only when the new-content config flag is on and there
	/// are more type 2 purchase entries than the "Characters_Number" value in PlayerPrefs (0 if
	/// never saved). Later calls return the cached value or whatever SetNewCharacterSeen set.
	/// </summary>
	public bool GetNewCharacterSeen() {
		if (newCharacterSeenFirstGet)
		{
			newCharacterSeenFirstGet = false;
			newCharacterSeen = !(ConfigManager.GetInstance().NewContentConfig.IndependenceDay && GlobalPurchaseManager.Instance.LoadDefaultDataByType(2).Count > PlayerPrefs.GetInt("Characters_Number"));
		}
		return newCharacterSeen;
	}
	
	/// <summary>
	/// Writes the current count only once and only while the flag is still false, so a later
	/// instance's first GetNewCharacterSeen finds no excess entries; the flag becomes true either
	/// way.
	/// </summary>
	public void SetNewCharacterSeen() {
		if (newCharacterSeenFirstSet && !newCharacterSeen)
		{
			newCharacterSeenFirstSet = false;
			// Save the number of charater bought to avoid to show New character item
			PlayerPrefs.SetInt("Characters_Number", GlobalPurchaseManager.Instance.LoadDefaultDataByType(2).Count);
			
		}
		newCharacterSeen = true;
	}
}
