/*
 * Replaces small obstacle and coin sets that qualify with randomly chosen carnival prefabs, and
 * pools the copies it creates. FilterCarnival first rejects sets that are too large or off the
 * road. It then runs the Is* tests in a fixed order to pick a row of carnivalPaths, and the first
 * match wins. InstantiateRandomGameObject hands out a pooled copy whose ForrestKarma is not in
 * use, or else loads, caches and instantiates a prefab from that row. It then parents the copy
 * under the set manager's root and lets the manager reset it against the original set.
 * ForrestReset respawns pooled copies still marked in use, and ForrestHide empties the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ForrestCarnivalSetGeneratorManager : IReset{
	/// <summary>
	/// These are row indices into carnivalPaths, so each constant must match its row's position in
	/// the array initializer.
	/// </summary>
	private const int CARS = 0;
	private const int BUS = 1;
	private const int RAMP = 2;
	private const int CARGO = 3;
	private const int CARGO_TRUCK = 4;
	private const int TRUCK = 5;
	private const int TRUCK_CARGO_DOUBLE = 6;
	private const int FRUIT = 7;
	private const int TYPE_NORMAL_FENCE = 8;
	private const int TYPE_PASS_UP_FENCE = 9;
	private const int TYPE_PASS_DOWN_FENCE = 10;
	private const int TYPE_XXX_FENCE = 11;
	private const int TYPE_CARNIVAL_TRACTOR = 12;

	/// <summary>
	/// Read once in the private constructor; it stays false when no game config is loaded at that
	/// moment.
	/// </summary>
	private bool carnivalActivated;
	
	private static ForrestCarnivalSetGeneratorManager instance;
	private ForrestSetGeneratorManager setManager;

	/// <summary>
	/// Each row holds six paths and one is drawn uniformly per instance, so a repeated path is
	/// weighted. The car row yields CARNIVAL_Car or CARNIVAL_Car2 with three chances in six each,
	/// while the fruit row has six distinct variants.
	/// </summary>
	private string[,] carnivalPaths = new string[,]{
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Car",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Car",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Car",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Car2",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Car2",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Car2"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Bus"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Ramp"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Cargo"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckOneCargo"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckWithoutCargo"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_TruckTwoCargo"
		},
		{"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_1",
			"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_2",
			"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_3",
			"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_4",
			"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_5",
			"GameResources/PrefabsSets/Carnival/S_Coin_Fruit_6"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_Normal"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoSlide"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_NoJump"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Fence_BlockAll"
		},
		{"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor",
			"GameResources/PrefabsSets/Carnival/CARNIVAL_Tractor"
		}
	};
	
	/// <summary>
	/// Copies created so far, keyed by row index. A copy stays listed after use and is handed out
	/// again once its ForrestKarma.itInUse is false.
	/// </summary>
	private Dictionary<int,List<ForrestSetFilter>> setsPool = new Dictionary<int, List<ForrestSetFilter>>();
	/// <summary>
	/// Loaded prefabs keyed by resource path, so a path that loaded successfully is never passed to
	/// Resources.Load again.
	/// </summary>
	private Dictionary<string,GameObject> prefabToInstantiate = new Dictionary<string, GameObject>();
	private ForrestCarnivalSetGeneratorManager(){
		if(ConfigManager.GetInstance().GameConfig != null){
			carnivalActivated = (bool)ConfigManager.GetInstance().GameConfig.CarnivalActivated;
		}
	}
	
	public bool CarnivalActivated{
		get{return carnivalActivated;}
	}
	
	/// <summary>
	/// Creates the singleton lazily but overwrites setManager on every call, so the root and Reset
	/// calls go to the manager passed most recently.
	/// </summary>
	public static ForrestCarnivalSetGeneratorManager GetInstance(ForrestSetGeneratorManager setManager){
		if(instance == null){
			instance = new ForrestCarnivalSetGeneratorManager();
		}
		instance.setManager = setManager;
		return instance;
	}
	/// <summary>
	/// Returns true whenever the set is classified as carnival, even if no prefab could be loaded
	/// and nothing was placed.
	/// </summary>
	public bool FilterCarnival(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		int objectIndex = 0;
		if(CanBeCarnivalFloat(forrestSetFilter)){
			// Coins are checked before everything else. A set with coin equal to 1 that fails
			// IsCoin skips the obstacle tests and stays non-carnival.
			if(IsCoin(forrestSetFilter)){
				objectIndex = FRUIT;
				isCarnival = true;
			}else if(forrestSetFilter.coin != 1){
				// The order matters because the tests overlap. Take maxZExtension 3.5,
				// maxXExtension 1, maxHeight 1, ramp 0 and a name containing Cargo: IsCar rejects
				// it for the Cargo name, IsCargo rejects it for the Z limit of 3, and it lands on
				// CARGO_TRUCK.
				if(IsCar(forrestSetFilter)){
					isCarnival = true;
					objectIndex = CARS;
				}else if(IsFenceGeneric(forrestSetFilter)){
					// Normal is tested first because a fence with both passDown and passUp at 1
					// would also satisfy IsPassDownFence. A fence that matches none of the four
					// stays non-carnival.
					if(IsNormalFence(forrestSetFilter)){
						objectIndex = TYPE_NORMAL_FENCE;
						isCarnival = true;
					}else if(IsPassDownFence(forrestSetFilter)){
						objectIndex = TYPE_PASS_DOWN_FENCE;
						isCarnival = true;
					}else if(IsPassUpFence(forrestSetFilter)){
						objectIndex = TYPE_PASS_UP_FENCE;
						isCarnival = true;
					}else if(IsXXXFence(forrestSetFilter)){
						objectIndex = TYPE_XXX_FENCE;
						isCarnival = true;
					}
				}else if(IsBus(forrestSetFilter)){
					objectIndex = BUS;
					isCarnival = true;
				}else if(IsRamp(forrestSetFilter)){
					objectIndex = RAMP;
					isCarnival = true;
				}else if(IsCargo(forrestSetFilter)){
					objectIndex = CARGO;
					isCarnival = true;
				}else if(IsCargoTruck(forrestSetFilter)){
					objectIndex = CARGO_TRUCK;
					isCarnival = true;
				}else if(IsCargoTruckDouble(forrestSetFilter)){
					objectIndex = TRUCK_CARGO_DOUBLE;
					isCarnival = true;
				}else if(IsTractor(forrestSetFilter)){
					objectIndex = TYPE_CARNIVAL_TRACTOR;
					isCarnival = true;
				}
			}
			if(isCarnival){
				InstantiateRandomGameObject(objectIndex, forrestSetFilter);
			}
		}
		return isCarnival;
	}

	/// <summary>
	/// This gate comes before every replacement. Road pieces, sets with insideRoad 0, and sets with
	/// maxZExtension of 7.1 or more, X wider than 1 or height above 2 are never replaced.
	/// </summary>
	public bool CanBeCarnivalFloat(ForrestSetFilter forrestSetFilter){
		bool isCarnival = true;
		if(
			forrestSetFilter.road == 1 ||
			forrestSetFilter.insideRoad == 0 ||
			forrestSetFilter.maxZExtension >= 7.1f ||
			forrestSetFilter.maxXExtension > 1 ||
			forrestSetFilter.maxHeight > 2
		){
			isCarnival = false;
		}
		return isCarnival;
	}

	/// <summary>
	/// Only coin values 1 and 2 count, and only for sets shorter than 1 in Z.
	/// </summary>
	public bool IsCoin(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.coin == 1 || forrestSetFilter.coin == 2){
			if(forrestSetFilter.maxZExtension < 1){
				isCarnival = true;
			}
		}
		return isCarnival;
	}

	public bool IsFenceGeneric(ForrestSetFilter forrestSetFilter){
		// The name test is a case-sensitive ordinal substring match, so Fence must appear with
		// exactly that capitalisation.
		return forrestSetFilter.minZExtension <= 0.3f && forrestSetFilter.name.Contains("Fence");
	}

	public bool IsNormalFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passDown == 1 && forrestSetFilter.passUp == 1){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsPassDownFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passDown == 1){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsPassUpFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passUp == 1){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsXXXFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passUp == 0 && forrestSetFilter.passDown == 0 && forrestSetFilter.passNormal == 0){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsCar(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 2 && 
			forrestSetFilter.maxZExtension <= 2 && 
		   	forrestSetFilter.maxHeight <= 1 &&
			!forrestSetFilter.name.Contains("Cargo") && 
			forrestSetFilter.name.Contains("Car")
		){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsBus(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1 && 
			forrestSetFilter.maxZExtension <= 3.5 && 
			forrestSetFilter.maxHeight <= 1.5 &&
			forrestSetFilter.name.Contains("Bus")
			){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	public bool IsRamp(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.ramp == 1){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	public bool isTruck(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1 && 
			forrestSetFilter.maxZExtension <= 3.1 && 
			forrestSetFilter.maxHeight <= 1.5 &&
			forrestSetFilter.name.Contains("Truck")
			){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	public bool IsCargo(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1.2 && 
			forrestSetFilter.maxZExtension <= 3 && 
			forrestSetFilter.maxHeight <= 1.5 &&
			forrestSetFilter.name.Contains("Cargo")
			){
			isCarnival = true;
		}
		return isCarnival;
	}

	public bool IsCargoTruck(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1 && 
			forrestSetFilter.maxZExtension <= 4.24 && 
			forrestSetFilter.maxZExtension >= 3.0 && 
			forrestSetFilter.maxHeight <= 1.5
		){
			if(forrestSetFilter.name.Contains("Cargo") || forrestSetFilter.name.Contains("Vehicle")){
				isCarnival = true;
			}
		}
		return isCarnival;
	}

	/// <summary>
	/// No name is checked here. Any set at most 1 wide, at most 1.5 tall and 6 to 7.09 long in Z
	/// qualifies, just under the 7.1 cutoff in CanBeCarnivalFloat.
	/// </summary>
	public bool IsCargoTruckDouble(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1 && 
			forrestSetFilter.maxZExtension <= 7.09f && 
			forrestSetFilter.maxZExtension >= 6.0 && 
			forrestSetFilter.maxHeight <= 1.5
		){
			isCarnival = true;
		}
		return isCarnival;
	}

	/// <summary>
	/// Both Z bounds are inclusive, so an extension of exactly 1 or 2 passes.
	/// </summary>
	public bool IsTractor(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(
			forrestSetFilter.maxXExtension <= 1 && 
			forrestSetFilter.maxZExtension <= 2 && 
			forrestSetFilter.maxZExtension >= 1 && 
			forrestSetFilter.maxHeight <= 1.5			
		){
			if(forrestSetFilter.name.Contains("Tractor") || forrestSetFilter.name.Contains("Minitruck")){
				isCarnival = true;
			}
		}
		return isCarnival;
	}

	/// <summary>
	/// Pool reuse goes in list order. Copies without ForrestKarma are logged and never handed out
	/// from the pool.
	/// </summary>
	public void InstantiateRandomGameObject(int objectIndex, ForrestSetFilter forrestSetFilter){
		ForrestSetFilter set = null;
		if(setsPool.ContainsKey(objectIndex)){
			List<ForrestSetFilter> setList = setsPool[objectIndex];
			foreach (ForrestSetFilter setSearch in setList) {
				ForrestKarma karma = setSearch.GetComponent<ForrestKarma>();
				if(karma != null){
					if(!karma.ItInUse){
						karma.itInUse = true;
						set = setSearch;
						break;
					}
				}
				else{
					Debug.Log("Set "+setSearch.name+" NO karma");
				}
			}
		}
		else{
			// The list is created on the first request for this row, so the Add below always finds
			// one.
			setsPool.Add(objectIndex, new List<ForrestSetFilter>());
		}
		
		// A new copy is pooled at once. When loading fails, the pool is left unchanged and nothing
		// is placed.
		if(set == null){
			GameObject result = InstantiateObject(forrestSetFilter, objectIndex);
			if(result != null){
				set = result.GetComponent<ForrestSetFilter>();
				setsPool[objectIndex].Add(set);
			}
		}
		
		
		if(set != null){
			ForrestKarma karma = set.GetComponent<ForrestKarma>();
			if(karma != null){
				if(!karma.ItInUse){
					karma.itInUse = true;
				}else{
					Debug.LogWarning("karma.itInUse for "+set.name+" was in use while instantiate");
				}
			}else{
				Debug.LogWarning("Set "+set.name+" NO karma");
			}
			set.transform.parent = setManager.GetRoot();
			setManager.Reset(forrestSetFilter, set);
		}
	}

	public GameObject InstantiateObject(ForrestSetFilter forrestSetFilter, int objectIndex){
		// GetUpperBound(1) is 5 for six columns, and the int overload of Random.Range excludes its
		// maximum, so adding 1 yields a column from 0 to 5.
		int carnivalMax = carnivalPaths.GetUpperBound(1);
		string path = carnivalPaths[objectIndex, UnityEngine.Random.Range(0, carnivalMax + 1)];
		GameObject result = null;
		// A failed load is not cached, so the same path is retried with Resources.Load on a later
		// draw, and this method returns null while it stays missing.
		if(!prefabToInstantiate.ContainsKey(path)){
			UnityEngine.Object prefab = Resources.Load(path);
			if(prefab != null){
				GameObject gameObjectPrefab = (GameObject) prefab;
				prefabToInstantiate.Add(path, gameObjectPrefab);
			}
		}
		
		if(prefabToInstantiate.ContainsKey(path)){
			GameObject prefab = prefabToInstantiate[path];
			result = UnityEngine.Object.Instantiate(prefab) as GameObject;
		}
		return result;
	}

	
	/// <summary>
	/// Drops every pool list without destroying the copies here, so later requests instantiate
	/// fresh ones.
	/// </summary>
	public void ForrestHide(){
		setsPool.Clear();
	}
	
	/// <summary>
	/// Respawns and resets only the copies still marked in use. It leaves itInUse set, so those
	/// copies stay unavailable to InstantiateRandomGameObject.
	/// </summary>
	public void ForrestReset(){
		Dictionary<int,List<ForrestSetFilter>>.KeyCollection setsKeys = setsPool.Keys;
		foreach (int setsKey in setsKeys) {
			List<ForrestSetFilter> setList = setsPool[setsKey];
			foreach (ForrestSetFilter setSearch in setList) {
				ForrestKarma karma = setSearch.GetComponent<ForrestKarma>();
				if(karma != null){
					if(karma.ItInUse){
						setSearch.Respawn();
						setSearch.ForrestReset();
					}
				}
				else{
					Debug.Log("error "+setSearch.name+" karma null");
				}
			}
		}
	}
}
