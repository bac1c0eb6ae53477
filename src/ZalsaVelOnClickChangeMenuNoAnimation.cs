/*
 * In Awake, hooks a click listener onto this object's ZalsaVelUIButton that shows the menu set in
 * guiInterface.
 */
using UnityEngine;

/// <summary>
/// Like ZalsaVelOnClickChangeMenu, but calls ShowMenuAndDismissOther with false and an empty
/// string.
/// </summary>
public class ZalsaVelOnClickChangeMenuNoAnimation : MonoBehaviour 
{
    public GUIManager.GUIInterface guiInterface = GUIManager.GUIInterface.GUI_NO_INIT;

    /// <summary>
    /// Without a ZalsaVelUIButton on the object, nothing is hooked. The interface is read once
    /// here, so changing the field later has no effect on clicks.
    /// </summary>
    private void Awake()
    {
        ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton>();
        if (button != null)
        {
            button.onClick.Add(new OpenInterfaceListenerNoAnimation(name, guiInterface));
        }
    }

    public class OpenInterfaceListenerNoAnimation : EventDelegate
    {
        private GUIManager.GUIInterface guiInterface;

        public OpenInterfaceListenerNoAnimation(string name, GUIManager.GUIInterface guiInterface)
        {
            this.guiInterface = guiInterface;
        }

        public override bool Execute()
        {
            // With guiInterface left at GUI_NO_INIT, a click does nothing.
            if (guiInterface != GUIManager.GUIInterface.GUI_NO_INIT)
            {
                GUIManager.GetInstance().ShowMenuAndDismissOther(guiInterface, false, string.Empty);
            }
            return true;
        }

    }
}
