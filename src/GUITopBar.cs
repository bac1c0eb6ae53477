/*
 * Supplies the top bar's root path in the scene to the GUIGeneric base.
 */
using UnityEngine;
public class GUITopBar : GUIGeneric
{
	public override string GetUIRootPath()
	{
		return("GUI/GUI Top Bar");
	}
    
}
