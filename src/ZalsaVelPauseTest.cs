/*
 * On the first enable, hooks a listener onto this object's ZalsaVelUIButton. The listener calls
 * Die on the ForrestControl script, then shows the continue menu.
 */
using UnityEngine;

public class ZalsaVelPauseTest : MonoBehaviour
{
    private ZalsaVelUIButton button = null;

    public void OnEnable()
    {
        // The null check keeps repeated enables from adding the listener more than once.
        if (button == null)
        {
            button = GetComponent<ZalsaVelUIButton>();
            PauseButtonListener listener = new PauseButtonListener();
            button.onClick.Add(listener);
        }
    }

    public class PauseButtonListener : EventDelegate
    {
        public override bool Execute()
        {
            ForrestControl script = SceneAssembler.GetInstance().GetForrestControlScript();
            script.Die();
            GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE);
            return true;
        }
    }
}
