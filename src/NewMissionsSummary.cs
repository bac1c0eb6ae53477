/*
 * Once started, waits vanishTime seconds, 2 by default, then asks the game-over manager to show
 * the next interface.
 */
using UnityEngine;

public class NewMissionsSummary : MonoBehaviour {
	
	public float vanishTime = 2;
	
	// Use this for initialization
	void Start () {
		Invoke("Continue", vanishTime);
	}
	
	void Continue() {
		SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
	}
}
