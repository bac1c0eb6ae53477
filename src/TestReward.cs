/*
 * A mission reward that gives nothing and only logs when mission debug mode is on.
 */
using UnityEngine;

public class TestReward : BravoAbstractReward {

	public override void GiveReward (BravoMission _mission)
	{
		if (BravoMissionManager.Instance.debugMode == true) {
			Debug.Log ("<color=yellow>You got a reward!</color>");
		}
	}
}
