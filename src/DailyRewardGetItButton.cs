/*
 * Opens the menu set in guiInterface; in map mode it first shows the loading screen and opens the
 * menu half a second later.
 */
using UnityEngine;

public class DailyRewardGetItButton : MonoBehaviour {

	public GUIManager.GUIInterface guiInterface = GUIManager.GUIInterface.GUI_NO_INIT;

	public void GetIt(){
		if (MapLevelManager.Instance.modeMap){
			GUIManager.GetInstance().ShowLoadingLevel();
			Invoke("GetItInvoke", 0.5f);
		}else{
			GetItInvoke();
		}
	}
	
	private void GetItInvoke(){
		GUIManager.GetInstance().ShowMenu(guiInterface);	
	}

}
