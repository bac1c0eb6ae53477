/*
 * Opens the GUI menu chosen in guiInterface through GUIManager when ChangeMenu is called.
 */
using UnityEngine;

public class ChangeGUIMenu: MonoBehaviour {

    public GUIManager.GUIInterface guiInterface = GUIManager.GUIInterface.GUI_NO_INIT;

    public void ChangeMenu()
    {
        GUIManager.GetInstance().ShowMenu(guiInterface);
    }
}
