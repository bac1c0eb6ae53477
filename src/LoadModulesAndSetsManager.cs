using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the endless track's modules and the obstacle and coin sets once, so the splash scene can
/// preload them and the generators of every later scene get the same lists.
/// </summary>
public class LoadModulesAndSetsManager {

	/// <summary>
	/// Holds the ordinary sets; its Carnival and Independence folders hold themed swaps, which are
	/// loaded by their own generators and left out here.
	/// </summary>
	public const string SETS_PATH = "GameResources/PrefabsSets";

	private ForrestGeneratedModule[] generatedModules;
	private List<ForrestSetFilter> forrestSetToInstantiate;

	private static LoadModulesAndSetsManager instance;

	public static LoadModulesAndSetsManager GetInstance() {
		if (instance == null) {
			instance = new LoadModulesAndSetsManager();
		}
		return instance;
	}

	public ForrestGeneratedModule[] GetGeneratedModules() {
		if (generatedModules == null) {
			generatedModules = Resources.LoadAll<ForrestGeneratedModule>(Constants.LOAD_MAP_MODULES_PATHS);
		}
		return generatedModules;
	}

	public List<ForrestSetFilter> GetForrestSetToInstantiate() {
		if (forrestSetToInstantiate == null) {
			forrestSetToInstantiate = new List<ForrestSetFilter>(Resources.LoadAll<ForrestSetFilter>(SETS_PATH));
			foreach (ForrestSetFilter themed in Resources.LoadAll<ForrestSetFilter>(Constants.LOAD_CARNIVAL_PREFABS)) {
				forrestSetToInstantiate.Remove(themed);
			}
			foreach (ForrestSetFilter themed in Resources.LoadAll<ForrestSetFilter>(Constants.LOAD_INDEPENDENCE_PREFABS)) {
				forrestSetToInstantiate.Remove(themed);
			}
		}
		return forrestSetToInstantiate;
	}
}
