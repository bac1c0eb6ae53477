/*
 * Closes the Facebook scroll screen by having GUIManager destroy the current menu and both
 * Facebook status interfaces.
 */
using UnityEngine;

/// <summary>
/// Forrest Nuts Scroll Component.
/// </summary>
public class SFFacebookScrollGUI : MonoBehaviour {

    public void Close(){
        GUIManager.GetInstance().DestroyInterface(GUIManager.GetInstance().ActualMenu);
        GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_FINISH);
        GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN);
    }
}
