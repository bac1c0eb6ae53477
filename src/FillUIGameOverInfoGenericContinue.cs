/*
 * Shared Continue for game-over panels: clears the static enable flag, then advances to the next
 * panel.
 */
using UnityEngine;

public class FillUIGameOverInfoGenericContinue : MonoBehaviour {

	protected static bool onEnableCalled = false;

	public void Continue(){
		onEnableCalled = false;
		SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
	}
}
