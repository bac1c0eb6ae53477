/*
 * On Escape, re-enables the GUI back button and runs the assigned CloseSaleDialog's OnClick.
 * Nothing happens while closeAction is unset.
 */
using UnityEngine;

public class SFBackButtonSale : MonoBehaviour {
	
	public CloseSaleDialog closeAction;

	private void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape) && closeAction)
		{
			GUIManager.GetInstance().EnableBackButton();
			closeAction.OnClick();
		}
	}
}
