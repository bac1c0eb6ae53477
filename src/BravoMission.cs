using UnityEngine;

/// <summary>
/// A mission or an achievement, defined on a child of the BravoMissionManager prefab (the child's
/// name is the mission's name). Its progress lives in the manager's savedData; its reward is the
/// BravoAbstractReward on the same object, if any.
/// </summary>
public class BravoMission : MonoBehaviour
{
	public class Reward
	{
		public BravoAbstractReward type;
		public int quantity;
	}

	public string missionUniqueId;
	public string titleKey;
	/// <summary>
	/// Its text takes the target quantity as {0}.
	/// </summary>
	public string descriptionKey;
	/// <summary>
	/// One target per difficulty. A completed mission moves on to the next one when its set of
	/// missions is done.
	/// </summary>
	public int[] targetQuantities;
	public int rewardQuantity;
	public int skipCost = 3;
	public bool achievement;
	/// <summary>
	/// Progress counts within one run only ("in a game" and streak missions).
	/// </summary>
	public bool singleRun;

	[System.NonSerialized]
	public BravoMissionManager.MissionState state;

	public bool IsCompleted ()
	{
		return state.completed;
	}

	public float GetCurrentQuantity ()
	{
		return state.quantity;
	}

	public int GetTargetQuantity ()
	{
		return targetQuantities [Mathf.Min (state.difficulty, targetQuantities.Length - 1)];
	}

	public float GetProgress ()
	{
		return IsCompleted () ? 1f : Mathf.Clamp01 (GetCurrentQuantity () / GetTargetQuantity ());
	}

	public int GetSkipCost ()
	{
		return skipCost;
	}

	public Reward GetReward ()
	{
		Reward reward = new Reward ();
		reward.type = GetComponent<BravoAbstractReward> ();
		reward.quantity = rewardQuantity;
		return reward;
	}

	public string GetLocalizedDescription ()
	{
		return string.Format (Localization.Get (descriptionKey), GetTargetQuantity ());
	}
}
