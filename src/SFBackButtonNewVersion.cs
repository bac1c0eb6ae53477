/*
 * Closes the new-version dialog on Escape or through DismissNewVersionDialog by hiding the object
 * and telling InitLauncher to show the loaded scene.
 */
using UnityEngine;

public class SFBackButtonNewVersion : MonoBehaviour {

	private void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
		{
			GUIManager.GetInstance().EnableBackButton();
			DismissNewVersionDialog();
		}
	}

	public void DismissNewVersionDialog()
	{
		gameObject.SetActive(false);
		InitLauncher.instance.ShowSceneLoaded();
	}
	
}
