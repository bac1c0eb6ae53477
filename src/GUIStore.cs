/*
 * Reports a fixed UI root path for the store screen.
 */
using UnityEngine;

public class GUIStore : GUIGeneric {
	
	public override string GetUIRootPath() {
		return "GUI/GUI Store";
	}
}
