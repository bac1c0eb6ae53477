/*
 * Gives a button a click action that stores sceneryToCharge as the saved scenery and then resets
 * the scene.
 */
using UnityEngine;

public class RestartInSceneryListener : MonoBehaviour {
	public int sceneryToCharge = 0;

	// Use this for initialization
	void Awake () {
	
		// The delegate copies sceneryToCharge during Awake, so later changes to the field don't
		// reach the click.
		ZalsaVelUIButton button = GetComponent<ZalsaVelUIButton> ();

		if (button != null) {
			button.onClick.Add (new RestartInSceneryEventDelegate (sceneryToCharge));
		}
	}
	
	private class RestartInSceneryEventDelegate : EventDelegate
	{
		int sceneryToCharge;
		public RestartInSceneryEventDelegate(int sceneryToCharge)
		{
			this.sceneryToCharge = sceneryToCharge;
		}
		public override bool Execute()
		{	
			SceneAssembler sceneAssembler = SceneAssembler.GetInstance();
			sceneAssembler.SetPlayerSavedScenery(sceneryToCharge);
			sceneAssembler.ResetScene();
			return true;
		}
	}
}
