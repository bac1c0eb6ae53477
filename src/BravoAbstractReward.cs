using UnityEngine;

/// <summary>
/// What a mission gives on completion, or an achievement when its reward is collected. It sits on
/// the mission's object, beside its BravoMission.
/// </summary>
public abstract class BravoAbstractReward : MonoBehaviour {

	public abstract void GiveReward (BravoMission _mission);
}
