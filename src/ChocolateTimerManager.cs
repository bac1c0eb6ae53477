/*
 * Lazy singleton that decides when a free bonbon is due: MustShowChocolate compares the saved
 * last-bonbon time plus an interval with current UTC seconds, and StartChocolateTimer saves the
 * current time.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ChocolateTimerManager
{
	private TimerItemSimple timerItemSimpleChocolate;

	private int timeBetweenFreeBonbon;

	private static ChocolateTimerManager chocolateManager;

	private ChocolateTimerManager()
	{
		timeBetweenFreeBonbon = 28800;
		// The config value is in hours, read once here: 4 gives 14400 seconds; without GameConfig
		// the 28800 default stays.
		if(ConfigManager.GetInstance().GameConfig != null)
		{
			// service value comes in hours
			timeBetweenFreeBonbon = 3600 * ConfigManager.GetInstance().GameConfig.BonbonsPerHourFrequency;
		}
	}

	public static ChocolateTimerManager GetInstance()
	{
		if(chocolateManager == null)
		{
			chocolateManager = new ChocolateTimerManager();
		}
		return chocolateManager;
	}

	public bool MustShowChocolate()
	{
		bool result = false;
		if(PlayerSaveGame.GetInstance().GetLastBonbonTime() + timeBetweenFreeBonbon <= DateUtils.GetUtcNowInSeconds())
		{
			result = true;
		}
		return result;
	}

	public void StartChocolateTimer()
	{
		PlayerSaveGame.GetInstance().SetLastBonbonTime((float)DateUtils.GetUtcNowInSeconds());
	}
}
