/*
 * Supplies the map screen's root path in the scene to the GUIGeneric base.
 */
using UnityEngine;
public class GUIMap : GUIGeneric
{
	public override string GetUIRootPath()
	{
		return("GUI/GUI Map");
	}
}
