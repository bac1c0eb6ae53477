/*
 * Supplies the down bar's root path in the scene to the GUIGeneric base.
 */
using UnityEngine;

public class GUIDownBar : GUIGeneric {
    private TimerContinue timer;

    public override string GetUIRootPath()
	{
		return("GUI/GUI Down Bar");
	}
}
