/*
 * Supplies the goals screen's UI root path to the GUIGeneric base.
 */
using UnityEngine;

public class GUIGoals : GUIGeneric
{
    public override string GetUIRootPath()
    {
        return "GUI/GUI Goals";
    }
}
