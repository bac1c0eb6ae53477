using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Map mode state kept across scene loads: the pedestal being played and the run's counter toward
/// its goal. The run's events feed the counter, each counting only for its own goal kind.
/// </summary>
public class MapLevelManager
{
	// Below this height the runner is on the ground, as the hang glider landing takes it.
	private const float GROUND_HEIGHT = 0.5f;

	private static MapLevelManager instance;

	public bool modeMap;
	public PedestalBridge pedestal;
	public float targetCounter;
	// DONT_TOUCH_GROUND: longest time in the air; targetCounter holds the current one.
	public float maxTargetCounter;

	private bool levelFinished;

	public static MapLevelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MapLevelManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Runs on every game-play scene start: clears the counters and listens to this scene's runner,
	/// score and items. Map mode needs a pedestal; without one the scene runs as classic mode.
	/// </summary>
	public void Initialize()
	{
		ResetTargetCounter();
		levelFinished = false;
		if (pedestal == null)
		{
			modeMap = false;
		}
		if (!modeMap)
		{
			return;
		}

		SceneAssembler sceneAssembler = SceneAssembler.GetInstance();
		ForrestControl forrestControl = sceneAssembler.GetForrestControlScript();
		if (forrestControl != null)
		{
			forrestControl.TargetCounterJump += TargetCounterJump;
			forrestControl.TargetCounterRoll += TargetCounterRoll;
			forrestControl.TargetCounterSlide += TargetCounterSlide;
			forrestControl.TargetCounterChangeLane += TargetCounterChangeLane;
			forrestControl.TargetCounterDontTouchGround += TargetCounterDontTouchGround;
			forrestControl.TargetCounterHeight += TargetCounterHeight;
			forrestControl.TargetCounterVelocity += TargetCounterVelocity;

			ForrestCollisionFilter collisionFilter = sceneAssembler.GetForrestCollisionScript();
			if (collisionFilter != null)
			{
				collisionFilter.TargetCounterDestroyVehicles += TargetCounterDestroyVehicles;
				collisionFilter.TargetCounterDestroyObjects += TargetCounterDestroyObjects;
				collisionFilter.TargetCounterDestroyBoss += TargetCounterDestroyBoss;
				collisionFilter.TargetCounterBeatPlayers += TargetCounterBeatPlayers;
			}
			ItemsManager itemsManager = sceneAssembler.GetItemsManager();
			if (itemsManager != null)
			{
				itemsManager.helmetEquipped += TargetCounterUseHelmet;
			}
		}
		Score score = sceneAssembler.GetScoreScript();
		if (score != null)
		{
			score.TargetCounterCoins += TargetCounterCoins;
			score.TargetCounterScore += TargetCounterScore;
			score.TargetCounterDistance += TargetCounterDistance;
		}
	}

	/// <summary>
	/// The rival runner lives in a manager that outlasts the scene, so the old handler is taken off
	/// before adding it again.
	/// </summary>
	public void InitTargetCounterFbFriend()
	{
		FacebookGuyManager.Instance.TargetCounterOvertakeFbFriend -= TargetCounterOvertakeFbFriend;
		FacebookGuyManager.Instance.TargetCounterOvertakeFbFriend += TargetCounterOvertakeFbFriend;
	}

	public void ResetTargetCounter()
	{
		targetCounter = 0;
		maxTargetCounter = 0;
	}

	public string GetTargetCounterFormatted()
	{
		return DataUtils.GetFormattedQuantityByLevelType(targetCounter, pedestal.levelType);
	}

	/// <summary>
	/// Progress toward each goal, 0 to 1. Each goal's share runs from the previous goal to its own,
	/// so the three fill one after another: goals (10, 20, 40) and 15 give (1, 0.5, 0).
	/// </summary>
	public float[] PercentagesByGoal(float quantity, Vector3 goal)
	{
		float[] percentages = new float[3];
		float from = 0;
		for (int i = 0; i < 3; i++)
		{
			if (goal[i] > from)
			{
				percentages[i] = Mathf.Clamp01((quantity - from) / (goal[i] - from));
			}
			else
			{
				percentages[i] = quantity >= goal[i] ? 1f : 0f;
			}
			from = goal[i];
		}
		return percentages;
	}

	/// <summary>
	/// True once the counter reaches the third goal; it stays true for the rest of the run.
	/// </summary>
	public bool CheckMaxGoalReached()
	{
		if (!modeMap || pedestal == null || pedestal.levelType == Pedestal.LevelType.NONE)
		{
			return false;
		}
		float counter = pedestal.levelType == Pedestal.LevelType.DONT_TOUCH_GROUND ? Mathf.Max(targetCounter, maxTargetCounter) : targetCounter;
		return pedestal.GetFeathersByScore(counter) == 3;
	}

	/// <summary>
	/// With every goal reached the level goes on as the endless mode: all modules by difficulty,
	/// starting from an easy one.
	/// </summary>
	public void TurnLevelToInfinite()
	{
		ForrestModuleGeneratorManager moduleGenerator = SceneAssembler.GetInstance().GetModuleGeneratorScript();
		if (moduleGenerator != null)
		{
			moduleGenerator.modulesInOrder = false;
			moduleGenerator.LoadAllModules();
		}
	}

	/// <summary>
	/// End of a map level (death with no continue, time or distance over, finish line). A runner
	/// still alive is stopped as a death with no continue offer, which saves score and coins. Then
	/// the game-over sequence runs and ends on GUI_MAP_GAME_OVER, which turns the counter into
	/// feathers and saves the pedestal. Acts once per run.
	/// </summary>
	public void FinishLevel()
	{
		if (!modeMap || levelFinished)
		{
			return;
		}
		levelFinished = true;

		ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		if (forrestControl != null && forrestControl.isAlive)
		{
			forrestControl.RemoveAllItemsAndPowerups();
			forrestControl.Die(false);
		}
		TimerContinue.UpdateGameOverCompleteInfo();
	}

	/// <summary>
	/// A random recommended purchasable of the pedestal that can still be bought; when none can,
	/// any of them (the panel then offers to equip it). Null when the pedestal recommends none.
	/// </summary>
	public IPurchasable SelectRandomRecommendedPurchasable()
	{
		List<IPurchasable> recommended = new List<IPurchasable>();
		if (pedestal != null && pedestal.recommendedPurchasables != null)
		{
			foreach (Vector2 purchasableData in pedestal.recommendedPurchasables)
			{
				IPurchasable purchasable = GlobalPurchaseManager.Instance.GetPurchasable(purchasableData);
				if (purchasable != null)
				{
					recommended.Add(purchasable);
				}
			}
		}

		List<IPurchasable> buyable = DataUtils.ClearPurchasableList(recommended);
		if (buyable.Count > 0)
		{
			recommended = buyable;
		}
		return recommended.Count > 0 ? recommended[Random.Range(0, recommended.Count)] : null;
	}

	private bool IsLevelType(Pedestal.LevelType levelType)
	{
		return pedestal != null && pedestal.levelType == levelType;
	}

	private void Count(Pedestal.LevelType levelType, int quantity)
	{
		if (IsLevelType(levelType))
		{
			targetCounter += quantity;
		}
	}

	// Totals sent by the score.
	public void TargetCounterCoins(int coins)
	{
		if (IsLevelType(Pedestal.LevelType.COLLECT_COINS)) targetCounter = coins;
	}

	public void TargetCounterScore(int score)
	{
		if (IsLevelType(Pedestal.LevelType.GET_POINTS)) targetCounter = score;
	}

	public void TargetCounterDistance(int distance)
	{
		if (IsLevelType(Pedestal.LevelType.DISTANCE)) targetCounter = distance;
	}

	// Increments sent by the runner, its collisions, the items and the obstacles.
	public void TargetCounterJump(int quantity) { Count(Pedestal.LevelType.JUMP_TIMES, quantity); }
	public void TargetCounterRoll(int quantity) { Count(Pedestal.LevelType.ROLL_TIMES, quantity); }
	public void TargetCounterSlide(int quantity) { Count(Pedestal.LevelType.SLIDE_TIMES, quantity); }
	public void TargetCounterChangeLane(int quantity) { Count(Pedestal.LevelType.CHANGE_LANE_TIMES, quantity); }
	public void TargetCounterDestroyVehicles(int quantity) { Count(Pedestal.LevelType.DESTROY_VEHICLES, quantity); }
	public void TargetCounterDestroyObjects(int quantity) { Count(Pedestal.LevelType.DESTROY_OBJECTS, quantity); }
	public void TargetCounterDestroyBoss(int quantity) { Count(Pedestal.LevelType.DESTROY_BOSS, quantity); }
	public void TargetCounterBeatPlayers(int quantity) { Count(Pedestal.LevelType.BEAT_PLAYERS, quantity); }
	public void TargetCounterOvertakeFbFriend(int quantity) { Count(Pedestal.LevelType.OVERTAKE_FB_FRIEND, quantity); }
	public void TargetCounterUseHelmet(int quantity) { Count(Pedestal.LevelType.USE_HELMET, quantity); }
	public void TargetCounterKickBall(int quantity) { Count(Pedestal.LevelType.KICK_BALLS, quantity); }
	public void TargetCounterKickCone(int quantity) { Count(Pedestal.LevelType.KICK_CONES, quantity); }

	/// <summary>
	/// ActionTrigger already turns off the triggers of other obstacle kinds, so every pass-under
	/// level counts here.
	/// </summary>
	public void TargetCounterPassUnderFence(int quantity)
	{
		Count(Pedestal.LevelType.PASS_UNDER_FENCE, quantity);
		Count(Pedestal.LevelType.PASS_UNDER_TREES, quantity);
	}

	/// <summary>
	/// Every jump level counts here, for the same reason.
	/// </summary>
	public void TargetCounterJumpObject(int quantity)
	{
		Count(Pedestal.LevelType.JUMP_OBJECTS, quantity);
		Count(Pedestal.LevelType.JUMP_VEHICLES, quantity);
		Count(Pedestal.LevelType.JUMP_FENCES, quantity);
		Count(Pedestal.LevelType.JUMP_POLICE_CARS, quantity);
		Count(Pedestal.LevelType.JUMP_FOOTBALL_PLAYERS, quantity);
		Count(Pedestal.LevelType.JUMP_REFEREES, quantity);
	}

	// Sent every runner frame.
	public void TargetCounterDontTouchGround(float height, float deltaTime)
	{
		if (!IsLevelType(Pedestal.LevelType.DONT_TOUCH_GROUND))
		{
			return;
		}
		if (height > GROUND_HEIGHT)
		{
			targetCounter += deltaTime;
		}
		else
		{
			maxTargetCounter = Mathf.Max(maxTargetCounter, targetCounter);
			targetCounter = 0;
		}
	}

	public void TargetCounterHeight(float height)
	{
		if (IsLevelType(Pedestal.LevelType.REACH_HEIGHT)) targetCounter = Mathf.Max(targetCounter, height);
	}

	public void TargetCounterVelocity(float velocity)
	{
		if (IsLevelType(Pedestal.LevelType.GET_VELOCITY)) targetCounter = Mathf.Max(targetCounter, velocity);
	}
}
