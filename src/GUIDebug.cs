/*
 * A GUIGeneric whose UI root path is "GUI/GUI Debug".
 */
using UnityEngine;

public class GUIDebug:GUIGeneric
{
    public override string GetUIRootPath()
    {
        return "GUI/GUI Debug";
    }
}
