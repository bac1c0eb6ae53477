using System.Collections.Generic;

/// <summary>
/// The carnival fruits mini game: while the carnival is on, each coin Forrest picks up is a fruit,
/// counted by its kind (the coin's name).
/// </summary>
public class CarnivalsFruitsMiniGameManager
{
	private static CarnivalsFruitsMiniGameManager instance;

	private Dictionary<string, int> fruits = new Dictionary<string, int>();

	public static CarnivalsFruitsMiniGameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CarnivalsFruitsMiniGameManager();
			}
			return instance;
		}
	}

	public void AddNewFruit(string fruitName)
	{
		// Read from the config as the carnival set generator reads it.
		if (ConfigManager.GetInstance().GameConfig != null && ConfigManager.GetInstance().GameConfig.CarnivalActivated)
		{
			int count;
			fruits.TryGetValue(fruitName, out count);
			fruits[fruitName] = count + 1;
		}
	}
}
