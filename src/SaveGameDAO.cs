/*
 * Plain data record for everything the player save holds, read and written whole by
 * PlayerSaveGame. Owned items live in three lists, one per item class, and GetSavedItems merges
 * them into one IData list for callers. Exist and AddItem build on that split.
 */
using System.Collections.Generic;

public class SaveGameDAO
{
	/// <summary>
	/// Working buffer reused by GetSavedItems; it is private, unlike the stored fields.
	/// </summary>
	private List<IData> savedItems = new List<IData>();

	public List <ItemSimple> savedItemSimple = new List<ItemSimple>();
	public List <ItemUpgradable> savedItemUpgradable = new List<ItemUpgradable>();
	public List <ItemSimpleUpgradable> savedItemSimpleUpgradable = new List<ItemSimpleUpgradable>();

	public int[] coins = new int[3];
	
	public int maxScore;
	public int facebookMaxScore;
	public float miles;
	public const int ALTERNATIVE_CHARACTER_ID = 8;
	public const int RIO_CHARACTER_ID = 123;
	public const int INDEPENDENCE_DAY_CHARACTER_ID = 127;

	// Character
	public int actualCharacterID = ALTERNATIVE_CHARACTER_ID;

	// Show Game Over
	public string version = string.Empty;
	
	// Multiplier
	public int multiplier = 1;

	// Scenery
	public int actualScenery = 2;

	// Sound
	public bool soundActivate = true;

	public int timesEntered;
	
	// Tutorial Complete
	public bool tutorialComplete;
	
	public bool hasRated;

	public bool reminders = true;

	public float lastBonbonTime;
	
	public int numberOfGames;

	public List<string> promoCodesUsed = new List<string>();

	public PedestalDAO lastPedestalPlayed;
	
	public List<PedestalDAO> pedestalsCompleted = new List<PedestalDAO>();
	
	public List<string> achievementsToCollectReward = new List<string>();

	public bool dailyChallengeRewardAvailable;

	public List <IData> GetSavedItems ()
	{
		// The same list object is cleared and refilled on each call, so a list returned earlier
		// changes when this runs again; the order is simple, then upgradable, then
		// simple-upgradable.
		savedItems.Clear ();

		foreach (ItemSimple itemSimple in savedItemSimple) {
			savedItems.Add (itemSimple);
		}

		foreach (ItemUpgradable itemUpgradable in savedItemUpgradable) {
			savedItems.Add (itemUpgradable);
		}

		foreach (ItemSimpleUpgradable itemSimpleUpgradable in savedItemSimpleUpgradable) {
			savedItems.Add (itemSimpleUpgradable);
		}

		return savedItems;
	}

	public void ClearDataTest ()
	{
		// Only the three item lists are cleared; scores, settings and progress stay.
		savedItemSimple.Clear ();
		savedItemUpgradable.Clear ();
		savedItemSimpleUpgradable.Clear ();
	}

	public bool Exist(int id)
	{
		bool found = false;
		// Rebuilds the merged list and scans it in order, stopping at the first matching ID.
		List <IData> items = GetSavedItems();

		foreach (IData item in items) {
			if (id.Equals(item.GetID ())) {
				found = true;
				break;
			}
		}

		return found;
	}

	public void AddItem (IData item)
	{
		// The simple-upgradable check runs first, so an item that also matches another class lands
		// in that list; an item of none of the three classes is not stored.
		if (item is ItemSimpleUpgradable) {
			savedItemSimpleUpgradable.Add ((ItemSimpleUpgradable)item);
		} else if (item is ItemSimple) {
			savedItemSimple.Add ((ItemSimple)item);
		} else if (item is ItemUpgradable) {
			savedItemUpgradable.Add ((ItemUpgradable)item);
		}
	}
}
