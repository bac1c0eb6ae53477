using UnityEngine;

/// <summary>
/// Activates the chosen item type, spends one unit of the matching stock and hides objectToDismiss.
/// </summary>
public class StartItemAction : MonoBehaviour {

    public ItemsManager.ItemType itemToActivate;
    public int idData;
    public GameObject objectToDismiss;

    public void ShowItem()
    {
        
        SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int)itemToActivate);
		// For idData 84 a unit is used only when forrest has plus4IsActive and wearAnItem is
		// false; for any other id one unit is always used.
		if (idData != 84) {
			GlobalItemManager.Instance.ConsumeItemSimple (idData, 1);
		} else {
			var forrest = SceneAssembler.GetInstance ().GetForrestControlScript ();
			if (forrest.plus4IsActive && !forrest.wearAnItem) {
				GlobalItemManager.Instance.ConsumeItemSimple (idData, 1);
			}
		}
        objectToDismiss.SetActive(false);
    }
}
