using UnityEngine;

/// <summary>
/// HOW TO USE:
/// Attach it to any game object and assign the objects to activate in the editor; they are shown while the double coins item is not owned
/// </summary>
public class ShowBasedOnDoubliCoins : MonoBehaviour
{
	public GameObject[] objectsToShow;

	void OnEnable ()
	{
		// A saved amount below 1 for item 88 counts as not owned; objects are only turned on here,
		// never off.
		int amount = GlobalItemManager.Instance.GetAmountData (GlobalItemManager.Instance.GetSavedOrDefaultData (GlobalItemManager.DB_ID_DOUBLE_COINS));
		
		if (amount < 1) {
			for (int i = 0; i < objectsToShow.Length; i++) {
				objectsToShow [i].SetActive (true);
			}
		}
	}
}
