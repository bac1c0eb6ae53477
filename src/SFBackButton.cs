/*
 * On Escape, opens the menu set in jumpToGUI; if that is left at GUI_NO_INIT, it lets GUIManager
 * handle the back press itself.
 */
using UnityEngine;

public class SFBackButton : MonoBehaviour {

	public GUIManager.GUIInterface jumpToGUI = GUIManager.GUIInterface.GUI_NO_INIT;

	private void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(jumpToGUI != GUIManager.GUIInterface.GUI_NO_INIT) {
				GUIManager.GetInstance().ShowMenu(jumpToGUI);
			} else {
				GUIManager.GetInstance().CheckBackButtonPressed();
			}
		}
	}

}
