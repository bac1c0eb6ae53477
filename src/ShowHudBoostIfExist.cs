using UnityEngine;

public class ShowHudBoostIfExist : MonoBehaviour {

	public GameObject show;
	public int id;

	/// <summary>
	/// Shows the target object only if the saved or default data for id has an amount above zero.
	/// </summary>
	public void OnEnable() {
		IDataSimple dataSaved = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData (id);
		if (dataSaved.GetAmount () > 0) {
			show.SetActive (true);
		} else {
			show.SetActive (false);
		}
	}
}
