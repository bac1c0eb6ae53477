/*
 * Lazily instantiates a single Blackboard from a prefab in Resources and caches the purchase
 * manager it hands out.
 */
using UnityEngine;

public class Blackboard : MonoBehaviour {
	static GameObject blackboardGameObject; 
	static Blackboard blackboard;
	GlobalPurchaseManager globalPurchaseManager;

	static string BLACKBOARD_PATH = "Blackboard/Blackboard";

	public static Blackboard GetInstance(){
		// Unity reports a destroyed object as null here, so after destruction another copy of the
		// prefab is instantiated.
		if(blackboard == null){
			GameObject original = (GameObject)Resources.Load(BLACKBOARD_PATH,typeof(GameObject));
			blackboardGameObject = Instantiate(original)as GameObject;
			blackboard = blackboardGameObject.GetComponent<Blackboard>();
		}
			
		return blackboard;

	}

	public GlobalPurchaseManager GetGlobalPurchaseManager()
	{
		// Keeps re-reading the Instance on each call until it is non-null, then reuses it.
		if (globalPurchaseManager == null) {
			globalPurchaseManager = GlobalPurchaseManager.Instance;
		}

		return globalPurchaseManager;
	}
}
