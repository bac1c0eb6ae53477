/*
 * Dismisses the sale dialog first, then asks GUIManager to return to the previous GUI.
 */
using UnityEngine;

public class ReturnToPreviousGUI : MonoBehaviour 
{
    public void ForceReturnToPreviousGUI()
    {
        GUIManager.GetInstance().DismissSaleGUIDialog();
        GUIManager.GetInstance().ReturnToPreviousGUI();
    }
}
