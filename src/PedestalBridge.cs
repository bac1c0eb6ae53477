using UnityEngine;

/// <summary>
/// Plain copy of a map Pedestal that outlives the map objects, so the run scene can read the level
/// it plays. It starts with the saved records of that pedestal and keeps the best ones.
/// </summary>
public class PedestalBridge
{
	public int pedestalId;
	public int zoneId;
	public Pedestal.LevelType levelType;
	public Vector3 goal;
	public bool isBonus;
	public PedestalDAO.PedestalState state;
	public bool mustBuyPowerup;
	public Vector2[] recommendedPurchasables;
	public bool staticSpeed;
	public float maxAccelerationDistance;
	public float startingVelocity;
	public float levelTime;
	public float levelDistance;
	public bool allowContinue;
	public string[] modulesPaths;
	public bool modulesInOrder;
	public Vector3 skipPrice;

	private int maxFeathersCollected;
	private float maxQuantityCollected;

	public PedestalBridge(Pedestal pedestal)
	{
		pedestalId = pedestal.pedestalId;
		zoneId = pedestal.zoneId;
		levelType = pedestal.levelType;
		goal = pedestal.goal;
		isBonus = pedestal.isBonus;
		state = pedestal.state;
		mustBuyPowerup = pedestal.mustBuyPowerup;
		recommendedPurchasables = pedestal.recommendedPurchasables;
		staticSpeed = pedestal.staticSpeed;
		maxAccelerationDistance = pedestal.maxAccelerationDistance;
		startingVelocity = pedestal.startingVelocity;
		levelTime = pedestal.levelTime;
		levelDistance = pedestal.levelDistance;
		allowContinue = pedestal.allowContinue;
		modulesPaths = pedestal.modulesPaths;
		modulesInOrder = pedestal.modulesInOrder;
		skipPrice = pedestal.skipPrice;

		PedestalDAO saved = PlayerSaveGame.GetInstance().GetPedestal(pedestalId);
		if (saved != null) {
			maxFeathersCollected = saved.GetMaxFeathersCollected();
			maxQuantityCollected = saved.GetMaxQuantityCollected();
		}
	}

	/// <summary>
	/// Goals are reached in order: 1 feather at goal.x, 2 at goal.y, 3 at goal.z.
	/// </summary>
	public int GetFeathersByScore(float score)
	{
		int feathers = 0;
		while (feathers < 3 && score >= goal[feathers]) {
			feathers++;
		}
		return feathers;
	}

	public int GetMaxFeathersCollected()
	{
		return maxFeathersCollected;
	}

	/// <summary>
	/// Keeps the best count. -1 (level skipped with coins) replaces only 0, and any feather won
	/// later replaces -1.
	/// </summary>
	public void SetMaxFeathersCollected(int feathers)
	{
		if (feathers > Mathf.Max(maxFeathersCollected, 0) || (feathers == -1 && maxFeathersCollected == 0)) {
			maxFeathersCollected = feathers;
		}
	}

	public float GetMaxQuantityCollected()
	{
		return maxQuantityCollected;
	}

	public void SetMaxQuantityCollected(float quantity)
	{
		if (quantity > maxQuantityCollected) {
			maxQuantityCollected = quantity;
		}
	}
}
