/*
 * On trigger entry, reads the settings of the parent ForrestSetFilterJennyDialog and shows its
 * stringKey in the HUD for 6 seconds. The key is localized first when useLocalization is set, and
 * an empty key shows nothing.
 */
using UnityEngine;

public class JennyDialog : MonoBehaviour 
{
	private ForrestSetFilterJennyDialog parentFilter;

	private void OnTriggerEnter()
	{
		parentFilter = GetComponent<ForrestSetFilter>().forrestSetFilterParent as ForrestSetFilterJennyDialog;
		if (!string.IsNullOrEmpty(parentFilter.stringKey))
		{
			if (parentFilter.useLocalization)
				GUIManager.GetInstance().ShowHUDDialog(Localization.Get(parentFilter.stringKey), 6f, parentFilter.forceShowNoOptimize);
			else
				GUIManager.GetInstance().ShowHUDDialog(parentFilter.stringKey, 6f, parentFilter.forceShowNoOptimize);
		}
	}
}
