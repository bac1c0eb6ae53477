/*
 * In Awake, adds a click handler to this object's ZalsaVelUIButton that opens the menu chosen in
 * guiInterface through GUIManager.
 */
using UnityEngine;

public class ZalsaVelOnClickChangeMenu : MonoBehaviour {

    public GUIManager.GUIInterface guiInterface = GUIManager.GUIInterface.GUI_NO_INIT;

    private void Awake()
    {
        ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton>();
        if (button != null)
        {
            // The interface is captured here, so changing guiInterface after Awake does not change
            // what the button opens.
            button.onClick.Add(new OpenInterfaceTestListener(name, guiInterface));
        }
    }

    public class OpenInterfaceTestListener : EventDelegate
    {
        private GUIManager.GUIInterface guiInterface;

        public OpenInterfaceTestListener(string name, GUIManager.GUIInterface guiInterface)
        {
            this.guiInterface = guiInterface;
        }

        public override bool Execute()
        {
            // A button left at the default GUI_NO_INIT does nothing when clicked.
            if (guiInterface != GUIManager.GUIInterface.GUI_NO_INIT)
            {
                GUIManager.GetInstance().ShowMenu(guiInterface);
            }
            return true;
        }
    }
}
