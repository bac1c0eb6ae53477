/*
 * DisableObjectNow switches the GUI to the main menu through GUIManager.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour {

	public GameObject gameObjectToDisable;
	
	public void DisableObjectNow(){
		GUIManager.GetInstance ().ShowMenu ( GUIManager.GUIInterface.GUI_MAIN_MENU );
	}
	

	

}
