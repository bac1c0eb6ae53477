/*
 * Score modifier that multiplies a base score when the scored item type matches
 * affectedScorableItems, or for every type when that is allScorableItems. Its enable and
 * unplanned-removal hooks do nothing.
 */
using UnityEngine;

public class MultiplierPowerUp : RemovablePowerUp, IScorablePowerUp
{
	public int multiplier = 2;
	public Constants.ScorableType affectedScorableItems;

	void Reset()
	{
		multiplier = 2;
		affectedScorableItems = Constants.ScorableType.allScorableItems;
	}

	public int CalculateScore(int baseScore, Constants.ScorableType scorableItemType)
	{
		// With multiplier 2, a base of 50 returns 100 for any type here. With only coins selected,
		// a distance score of 50 stays 50.
		if (affectedScorableItems == Constants.ScorableType.allScorableItems)
		{
			return baseScore * multiplier;
		}
		switch (scorableItemType)
		{
		    case Constants.ScorableType.coins:
			{
				if (affectedScorableItems == Constants.ScorableType.coins)
				{
					return baseScore * multiplier; 
				}
				break;
			}
		    case Constants.ScorableType.traveledDistance:
			{
				if (affectedScorableItems == Constants.ScorableType.traveledDistance)
				{
					return baseScore * multiplier;
				}
				break;
			}
		}
		return baseScore;
	}


	public override void OnEnable()
	{
    }
	
	public override void UnplannedRemoveItem()
	{
	}
}
