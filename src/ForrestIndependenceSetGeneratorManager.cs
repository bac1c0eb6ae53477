/*
 * Swaps qualifying fence sets for themed prefabs and keeps the instances in a pool by type.
 * FilterIndependence sorts a filter into one of four fence types by its pass flags.
 * InstantiateRandomGameObject then reuses a pooled set whose ForrestKarma is not in use, or
 * instantiates the cached prefab for that type. It parents the set under the set manager's root
 * and hands it to setManager.Reset. GetInstance must be given a set manager before filtering,
 * because placement calls into it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton that swaps fence sets for themed variants. It uses one fixed path per type with no
/// random pick, and the same pooling as the carnival manager.
/// </summary>
public class ForrestIndependenceSetGeneratorManager : IReset{
	/// <summary>
	/// These are indices into independencePaths and must match its order. Note that pass-up (1)
	/// maps to NoSlide and pass-down (2) maps to NoJump.
	/// </summary>
	private const int TYPE_NORMAL_FENCE = 0;
	private const int TYPE_PASS_UP_FENCE = 1;
	private const int TYPE_PASS_DOWN_FENCE = 2;
	private const int TYPE_XXX_FENCE = 3;
	
	/// <summary>
	/// This is read once, when the singleton is first built, and stays false if NewContentConfig is
	/// null.
	/// </summary>
	private bool independenceActivated;
	
	private static ForrestIndependenceSetGeneratorManager instance;
	private ForrestSetGeneratorManager setManager;
	private string[] independencePaths = new string[]{
		"GameResources/PrefabsSets/Independence/Independence_Fence_Normal",
		"GameResources/PrefabsSets/Independence/Independence_Fence_NoSlide",
		"GameResources/PrefabsSets/Independence/Independence_Fence_NoJump",
		"GameResources/PrefabsSets/Independence/Independence_Fence_XXX",
	};
	
	/// <summary>
	/// The key is the type index 0 to 3. Each list holds every instance made for that type, free or
	/// in use, and ForrestKarma.itInUse tells them apart.
	/// </summary>
	private Dictionary<int,List<ForrestSetFilter>> setsPool = new Dictionary<int, List<ForrestSetFilter>>();
	/// <summary>
	/// Only successful loads are cached, so a path whose prefab fails to load is loaded again on
	/// every request.
	/// </summary>
	private Dictionary<string,GameObject> prefabToInstantiate = new Dictionary<string, GameObject>();
	private ForrestIndependenceSetGeneratorManager(){
		if(ConfigManager.GetInstance().NewContentConfig != null){
			independenceActivated = ConfigManager.GetInstance().NewContentConfig.IndependenceDay;
		}
	}
	
	public bool IndependenceActivated{
		get{return independenceActivated;}
	}
	
	public static ForrestIndependenceSetGeneratorManager GetInstance(ForrestSetGeneratorManager setManager){
		if(instance == null){
			instance = new ForrestIndependenceSetGeneratorManager();
		}
		// Each call overwrites setManager, so the manager passed last is used for parenting and
		// reset.
		instance.setManager = setManager;
		return instance;
	}

	/// <summary>
	/// Returns true whenever the filter matches a fence type, even when no prefab could be
	/// instantiated for it.
	/// </summary>
	public bool FilterIndependence(ForrestSetFilter filter){
		bool isCarnival = false;
		int objectIndex = 0;
		// The normal fence must be tested before pass-down, because it also has passDown==1.
		if(IsFenceGeneric(filter)){
			if(IsNormalFence(filter)){
				objectIndex = TYPE_NORMAL_FENCE;
				isCarnival = true;
			}else if(IsPassDownFence(filter)){
				objectIndex = TYPE_PASS_DOWN_FENCE;
				isCarnival = true;
			}else if(IsPassUpFence(filter)){
				objectIndex = TYPE_PASS_UP_FENCE;
				isCarnival = true;
			}else if(IsXXXFence(filter)){
				objectIndex = TYPE_XXX_FENCE;
				isCarnival = true;
			}
			if(isCarnival){
				InstantiateRandomGameObject(objectIndex, filter);
			}
		}
		return isCarnival;
	}

	private bool IsFenceGeneric(ForrestSetFilter filter){
		return filter.minZExtension <= 0.3f && filter.name.Contains("Fence");
	}

	private bool IsNormalFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passDown == 1 && forrestSetFilter.passUp == 1){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	private bool IsPassDownFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passDown == 1){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	private bool IsPassUpFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		if(forrestSetFilter.passUp == 1){
			isCarnival = true;
		}
		return isCarnival;
	}
	
	private bool IsXXXFence(ForrestSetFilter forrestSetFilter){
		bool isCarnival = false;
		// All three pass flags must be 0. Two zero flags alone do not select this type.
		if(forrestSetFilter.passUp == 0 && forrestSetFilter.passDown == 0 && forrestSetFilter.passNormal == 0){
			isCarnival = true;
		}
		return isCarnival;
	}

	/// <summary>
	/// Same reuse rule as the carnival pool, except that null pool entries are skipped while
	/// searching.
	/// </summary>
	public void InstantiateRandomGameObject(int objectType, ForrestSetFilter forrestSetFilter){
		ForrestSetFilter set = null;
		// The search takes the first non-null pooled set whose karma is free and claims it before
		// leaving the loop.
		if(setsPool.ContainsKey(objectType)){
			List<ForrestSetFilter> setList = setsPool[objectType];
			foreach (ForrestSetFilter setSearch in setList) {
				if(setSearch != null){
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
		}
		else{
			// The empty list is created on the first request for a type, so the Add below always
			// finds its key.
			setsPool.Add(objectType, new List<ForrestSetFilter>());
		}
		
		// With no free set, a new instance is made and added to the pool. The pool therefore grows
		// to the largest number of sets of one type in use at once.
		if(set == null){
			GameObject result = InstantiateObject(forrestSetFilter, objectType);
			if(result != null){
				set = result.GetComponent<ForrestSetFilter>();
				setsPool[objectType].Add(set);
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
			// The replacement is passed together with the original filter, so setManager.Reset
			// receives both.
			set.transform.parent = setManager.GetRoot();
			setManager.Reset(forrestSetFilter, set);
		}
	}
	
	public GameObject InstantiateObject(ForrestSetFilter forrestSetFilter, int objectType){
		// objectType must be 0 to 3, or indexing the array throws.
		string path = independencePaths[objectType];
		GameObject result = null;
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
	
	public void ForrestHide(){
		// Only the pool lists are cleared here. The prefab cache stays, and sets already
		// instantiated are no longer reachable through the pool.
		setsPool.Clear();
	}
	
	/// <summary>
	/// Only sets marked in use are touched. Each one gets Respawn and then its own ForrestReset,
	/// and free sets are skipped.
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
