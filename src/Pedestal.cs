using UnityEngine;

/// <summary>
/// A level on the map. The level designer sets its goal kind, the three feather goals, the limits
/// and the modules on this object; tapping it opens the level in the game-play scene.
/// </summary>
public class Pedestal : MonoBehaviour
{
	public enum LevelType
	{
		NONE,
		NO_TYPE = NONE,
		DISTANCE,
		GET_POINTS,
		COLLECT_COINS,
		JUMP_OBJECTS,
		JUMP_VEHICLES,
		JUMP_FENCES,
		PASS_UNDER_FENCE,
		JUMP_TIMES,
		ROLL_TIMES,
		SLIDE_TIMES,
		CHANGE_LANE_TIMES,
		DESTROY_VEHICLES,
		DESTROY_OBJECTS,
		KICK_BALLS,
		KICK_CONES,
		DESTROY_BOSS,
		OVERTAKE_FB_FRIEND,
		BEAT_PLAYERS,
		PASS_UNDER_TREES,
		JUMP_POLICE_CARS,
		JUMP_FOOTBALL_PLAYERS,
		JUMP_REFEREES,
		USE_HELMET,
		DONT_TOUCH_GROUND,
		REACH_HEIGHT,
		GET_VELOCITY
	}

	// Indices into Constants.COLORS.
	public enum ColorId { RED = Constants.COLOR_RED, BLUE = Constants.COLOR_BLUE }

	public int pedestalId;
	public int zoneId;
	public LevelType levelType;
	// Quantities for one, two and three feathers.
	public Vector3 goal;
	public bool isBonus;
	public bool mustBuyPowerup;
	// (fk, id) of the purchasables offered before the run, as GlobalPurchaseManager.GetPurchasable takes them.
	public Vector2[] recommendedPurchasables;
	public bool staticSpeed;
	public float maxAccelerationDistance = 140f;
	public float startingVelocity = 14f;
	// -1: no time or distance limit.
	public float levelTime = -1;
	public float levelDistance = -1;
	public bool allowContinue = true;
	public string[] modulesPaths;
	public bool modulesInOrder;
	public Vector3 skipPrice;
	public PedestalDAO.PedestalState state = PedestalDAO.PedestalState.LOCKED;

	/// <summary>
	/// A saved pedestal keeps its saved state. Otherwise the first one, and the one after a level
	/// with feathers or skipped (-1), can be played.
	/// </summary>
	void OnEnable()
	{
		PedestalDAO saved = PlayerSaveGame.GetInstance().GetPedestal(pedestalId);
		if (saved != null) {
			state = saved.state;
		} else {
			PedestalDAO previous = PlayerSaveGame.GetInstance().GetPedestal(pedestalId - 1);
			bool previousPassed = previous != null && previous.GetMaxFeathersCollected() != 0;
			state = (pedestalId <= 1 || previousPassed) ? PedestalDAO.PedestalState.UNLOCKED : PedestalDAO.PedestalState.LOCKED;
		}
	}

	/// <summary>
	/// Chooses this level for map mode and loads the game-play scene, where the pedestal panel (or
	/// the run, when start-play is set) takes over. Map touch stays off until the map menu shows again.
	/// </summary>
	public void Pushed()
	{
		if (state == PedestalDAO.PedestalState.LOCKED || !GUIManager.GetInstance().MapTouchEnabled) {
			return;
		}
		GUIManager.GetInstance().MapTouchEnabled = false;
		MapLevelManager.Instance.modeMap = true;
		MapLevelManager.Instance.pedestal = new PedestalBridge(this);
		ChangeSceneManager.Instance.ChangeScene(Constants.Scenes.SCENE_GAME_PLAY);
	}
}
