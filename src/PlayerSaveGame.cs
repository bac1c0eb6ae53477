/*
 * Keeps the player's persistent progress in one SaveGameDAO held by a singleton that survives
 * scene loads and is built from a Resources prefab. Each accessor first calls RestorePurchases,
 * which loads the record from the DataStore on first use or creates and stores a default one.
 * Setters only change the in-memory record and raise the dirty flag. Commit writes the record back
 * and clears the flag, and pausing or quitting the app commits any pending change. A few setters
 * also report outward, to a leaderboard or analytics.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manage all the Data that should be saved/loaded between games
/// </summary>
public class PlayerSaveGame : MonoBehaviour
{
	private const string PATH_PLAYER_SAVE_GAME = "Zalsavel_Run_Forrest_Run_SGSF";
	private const string PATH_PREFAB_PLAYER_SAVE_GAME = "Blackboard/SaveGame";
	private const string MILES_LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
	/// <summary>
	/// Static so every caller shares one instance; Unity's null check also reports a destroyed
	/// object as null, which makes GetInstance build a new one.
	/// </summary>
	private static PlayerSaveGame playerSaveGame;
	private static GameObject playerSaveGameGO;
	private SaveGameDAO saveGame;
	private bool startPlay = false;

	/// <summary>
	/// Set by every setter that changes the record and cleared only by Commit; pause, quit and
	/// CommitIfDirty write only while it is set.
	/// </summary>
	private bool dirty = false;

	public static PlayerSaveGame GetInstance ()
	{
		if (playerSaveGame == null) {
			// The prefab must carry a PlayerSaveGame component, otherwise the returned instance is
			// null; DontDestroyOnLoad keeps it, with its unsaved changes, across scene loads.
			GameObject gameObject = (GameObject)Resources.Load (PATH_PREFAB_PLAYER_SAVE_GAME, typeof(GameObject));
			playerSaveGameGO = (GameObject)Instantiate (gameObject);
			playerSaveGame = playerSaveGameGO.GetComponent <PlayerSaveGame> ();
			DontDestroyOnLoad (playerSaveGameGO);
		}
		return playerSaveGame;
	}
	/// <summary>
	/// Obtains the items list. With restore purchases.
	/// </summary>
	public List <IData> GetItemsList ()
	{
		// Loads the record first so the item list is read from stored data rather than from a null
		// reference.
		RestorePurchases ();
		return saveGame.GetSavedItems ();
	}

	private void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			if (dirty)
				Commit ();
			// The challenge manager is asked to save its own state on every pause, whether or not
			// this record was dirty.
			FacebookGameChallengeManager.Instance.CommitIfDirty ();
		}
	}
	
	void OnApplicationQuit ()
	{
		// Quitting runs the same save path as going to the background.
		OnApplicationPause (true);
	}
	
	
	/// <summary>
	/// Updates the purchased item, this must be called every time add a new item, modification of prize and others
	/// </summary>
	/// <param name="itemLastVersion">Item.</param>
	public void UpdatePurchased (IData itemLastVersion, bool addDefault)
	{
		if (itemLastVersion != null) {
			RestorePurchases ();
			// Without addDefault the item is added only when no saved item has its ID; with
			// addDefault it is added even if one exists. The record is marked dirty either way.
			if (!addDefault)
				addDefault = !saveGame.Exist (itemLastVersion.GetID ());
			if (addDefault)
				saveGame.AddItem (itemLastVersion);
				
			dirty = true;
		}
	}
	
	
	private void RestorePurchases ()
	{
		if (saveGame == null) {
			DataStore <SaveGameDAO> dataStore = new DataStore <SaveGameDAO> ();
			// Loaded once; later calls return at once because saveGame is already set.
			saveGame = dataStore.Retrieve (PATH_PLAYER_SAVE_GAME);
		
			if (saveGame == null) {
				Debug.LogWarning ("No data stored for Player Save Game");
				saveGame = new SaveGameDAO ();
				// The fresh default record is written straight away, so the next launch finds
				// stored data even if Commit never runs.
				dataStore.Store (saveGame, PATH_PLAYER_SAVE_GAME);
			}
		}
	}

	public void CommitIfDirty ()
	{
		if (dirty)
			Commit ();
	}

	/// <summary>
	/// After changing the data must be commited
	/// </summary>
	public void Commit ()
	{
		// Does nothing before the record has ever been loaded, since there is nothing to write
		// then.
		if (saveGame != null) {
			DataStore <SaveGameDAO> dataStore = new DataStore <SaveGameDAO> ();
			dataStore.Store (saveGame, PATH_PLAYER_SAVE_GAME);

			dirty = false;
		}
	}
	
	/// <summary>
	/// We cannot pass Vector3i as parameter, so we return a Vector3 with the 3 ints of the orginal Vector3i
	/// </summary>
	public Vector3 GetCoins ()
	{
		Vector3 coins = Vector3.zero;
		// Only the first two coin indices are read, so the z component stays 0.
		for (int i = 0; i < 2; i++) {
			coins [i] = GetCoin (i);
		}
		return coins;
	}

	public int GetCoin (int index)
	{
		RestorePurchases ();
		int id = GlobalPurchaseManager.TransformCoinIndexToID (index);
		// Falls back to the default item data when this coin was never saved, so a new player
		// reads its default amount.
		IData data = GlobalItemManager.Instance.GetSavedOrDefaultData (id);
		int coins_quantity = GlobalItemManager.Instance.GetAmountData (data);
		return coins_quantity;
	}

	/// <summary>
	/// We cannot pass Vector3i as parameter, so we force to pass a Vector3 and we convert it
	/// </summary>
	public void SetCoins (Vector3 amount)
	{
		RestorePurchases ();
		for (int i = 0; i < 2; i++) {
			SetCoin (i, (int)amount [i]);
		}
	}

	public void SetCoin (int coinIndex, int amount)
	{
		RestorePurchases ();
		int id = GlobalPurchaseManager.TransformCoinIndexToID (coinIndex);
		IData data = GlobalItemManager.Instance.GetSavedOrDefaultData (id);
		GlobalItemManager.Instance.SetAmountData (data, amount);
		// Passing false adds the coin item to the saved list only the first time it is set.
		UpdatePurchased (data, false);
		dirty = true;
	}
	
	public int GetScore ()
	{
		RestorePurchases ();
		return saveGame.maxScore;
	}

	public int GetFacebookScore ()
	{
		RestorePurchases ();
		return saveGame.facebookMaxScore;
	}
	
	public void SetScore (int _maxScore)
	{
		RestorePurchases ();
		saveGame.maxScore = _maxScore;
		dirty = true;
	}

	public void SetFacebookScore (int _maxScore)
	{
		RestorePurchases ();
		saveGame.facebookMaxScore = _maxScore;
		dirty = true;
	}
	
	public float GetMiles ()
	{
		RestorePurchases ();
		
		return saveGame.miles;
	}

	public void AddMiles (float mile)
	{
		// Goes through SetMiles, so each added distance also submits the new total to the
		// leaderboard.
		float miles = GetMiles ();
		SetMiles (miles + mile);
	}
	
	public void SetMiles (float mile)
	{
		RestorePurchases ();
		saveGame.miles = mile;
		// The leaderboard takes a whole number, so miles are sent in tenths: 12.34 becomes 123.4,
		// which Convert.ToInt64 rounds to 123.
		SocialIntegrationManager.Instance.SocialPlatform.SubmitScore (System.Convert.ToInt64 (mile * 10f), MILES_LEADERBOARD_ID);

		dirty = true;
	}

	public int GetActualCharacterID ()
	{
		RestorePurchases ();
		
		int actualCharacterId = saveGame.actualCharacterID;	
		
		return actualCharacterId;
	}
	
	public void SetActualCharacter (int _actualCharacterNameID)
	{
		RestorePurchases ();
		
		saveGame.actualCharacterID = _actualCharacterNameID;
		
		dirty = true;
	}
	
	// Multiplier
	public int GetMultiplier ()
	{
		RestorePurchases ();
		
		return saveGame.multiplier;
	}
	
	/// <summary>
	/// Every call, even with an unchanged value, also sends a multiplier-increase tracking event.
	/// </summary>
	public void SetMultiplier (int multiplier)
	{
		RestorePurchases ();
		
		saveGame.multiplier = multiplier;
		
		dirty = true;

		// Tracking event
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackIncreaseMultiplier ();
	}
	
	public void SetActualScenery (int actualScenery)
	{
		RestorePurchases ();
		
		saveGame.actualScenery = actualScenery;	
		
		dirty = true;
	}
	
	public int GetActualScenery ()
	{
		RestorePurchases ();
		
		return saveGame.actualScenery;
	}
	
	public void SetStartPlay (bool startPlay)
	{
		// A one-shot flag kept only in memory and never saved; IsStartPlay reads and clears it.
		this.startPlay = startPlay;
	}
	
	public int GetTimesEntered ()
	{
		RestorePurchases ();
		return saveGame.timesEntered;
	}
	
	public void SetTimesEntered (int timesEntered)
	{
		RestorePurchases ();
		saveGame.timesEntered = timesEntered;
		dirty = true;
	}
	
	public int GetNumberOfGames ()
	{
		RestorePurchases ();
		return saveGame.numberOfGames;
	}
	
	public void SetNumberOfGames (int numberOfGames)
	{
		RestorePurchases ();
		saveGame.numberOfGames = numberOfGames;
		dirty = true;
	}
	
	public bool GetPreferenceSound ()
	{
		RestorePurchases ();
		
		return saveGame.soundActivate;
	}
	
	public void SetPreferenceSound (bool activateSound)
	{
		RestorePurchases ();
		saveGame.soundActivate = activateSound;
		
		dirty = true;
	}
	
	public bool GetPreferenceNotificationsActivate ()
	{
		RestorePurchases ();
		
		return saveGame.reminders;
	}
	
	public void SetPreferenceNotificationsActivate (bool notificationActivated)
	{
		RestorePurchases ();
		saveGame.reminders = notificationActivated;
		
		dirty = true;
	}
	
	public bool IsTutorialComplete ()
	{
		RestorePurchases ();
		
		return saveGame.tutorialComplete;
	}
	
	public void SetTutorialComplete (bool isTutorialCompleted)
	{
		RestorePurchases ();
		saveGame.tutorialComplete = isTutorialCompleted;
		dirty = true;
	}

	public bool HasRated ()
	{
		RestorePurchases ();
		return saveGame.hasRated;
	}
	 
	public void SetRated (bool rated)
	{
		RestorePurchases ();
		saveGame.hasRated = rated;
		dirty = true;
	}

	public string GetVersion ()
	{
		RestorePurchases ();
		
		return saveGame.version;
	}

	public void SetVersion(string version)
	{
		RestorePurchases ();
		
		saveGame.version = version;

		dirty = true;
	}

	public float GetLastBonbonTime ()
	{
		RestorePurchases ();
		return saveGame.lastBonbonTime;
	}
	
	public void SetLastBonbonTime (float time)
	{
		RestorePurchases ();
		saveGame.lastBonbonTime = time;
		
		dirty = true;
	}

	public string GetLastPromoCodeUsed ()
	{
		RestorePurchases ();
		// Returns the code most recently added by UsePromoCode; with no codes used the index is -1
		// and the List indexer throws.
		return saveGame.promoCodesUsed [saveGame.promoCodesUsed.Count - 1];
	}

	public void UsePromoCode (string code)
	{
		RestorePurchases ();
		// Codes are appended without a duplicate check, so HasUsedPromoCode is the way to test one
		// before use.
		saveGame.promoCodesUsed.Add (code);
		dirty = true;
	}

	public bool HasUsedPromoCode (string code)
	{
		RestorePurchases ();
		return saveGame.promoCodesUsed.Contains (code);
	}
	
	public PedestalDAO GetLastPedestalPlayed ()
	{
		RestorePurchases ();
		return saveGame.lastPedestalPlayed;
	}
	
	public void SetLastPedestalPlayed (PedestalDAO p)
	{
		RestorePurchases ();
		saveGame.lastPedestalPlayed = p;
		
		dirty = true;
	}
	
	public PedestalDAO GetPedestal (int id)
	{
		RestorePurchases ();
		
		// Linear search returning the first saved pedestal with this ID, or null when none
		// matches.
		foreach (PedestalDAO p in saveGame.pedestalsCompleted) {
			if (p.pedestalId == id)
				return p;
		}
		
		return null;
	}
	
	public void AddPedestal (PedestalBridge p)
	{
		RestorePurchases ();
		
		PedestalDAO pDAO = GetPedestal (p.pedestalId);
		
		// The unlock analytics event fires only when the pedestal is first stored; later calls
		// copy max feathers, max quantity and state onto the stored entry.
		if (pDAO == null) {
			pDAO = new PedestalDAO (p);
			saveGame.pedestalsCompleted.Add (pDAO);
			AnalyticsManager.GetInstance ().TrackEvent ("MAP_Pedestal_Unlocked", AnalyticsManager.GetInstance ().ParamsFactory.UnlockedPedestal (pDAO), false);
		} else {
			pDAO.SetMaxFeathersCollected (p.GetMaxFeathersCollected ());
			pDAO.SetMaxQuantityCollected (p.GetMaxQuantityCollected ());
			pDAO.state = p.state;
		}
		
		dirty = true;
	}
	
	public int TotalFeathersCollected ()
	{
		int total = 0;
		RestorePurchases ();
		
		foreach (PedestalDAO p in saveGame.pedestalsCompleted) {
			int feathersCollectedByPedestal = p.GetMaxFeathersCollected ();
			// Negative feather counts add nothing; pedestals holding 3, -1 and 2 feathers give 5.
			total += feathersCollectedByPedestal >= 0 ? feathersCollectedByPedestal : 0;
		}
		
		return total;
	}
	
	public int TotalFeathersCollectedByZoneId (int zoneId)
	{
		int total = 0;
		RestorePurchases ();
		
		foreach (PedestalDAO p in saveGame.pedestalsCompleted) {
			if (p.zoneId == zoneId)
				total += p.GetMaxFeathersCollected () >= 0 ? p.GetMaxFeathersCollected () : 0;
		}

		return total;
	}
	
	public PedestalDAO GetMaxPedestalUnlocked ()
	{
		PedestalDAO maxPedestal = null;
		RestorePurchases ();
		
		foreach (PedestalDAO p in saveGame.pedestalsCompleted) {
			// Keeps the highest pedestalId; on ties the first one found stays, and an empty list
			// gives null.
			if (maxPedestal == null || p.pedestalId > maxPedestal.pedestalId)
				maxPedestal = p;
		}
		
		return maxPedestal;
	}
	
	public bool RewardNotCollected (BravoMission achievement)
	{
		RestorePurchases ();
		return saveGame.achievementsToCollectReward.Contains (achievement.name);
	}
	
	public void AddRewardToCollect (BravoMission achievement)
	{
		RestorePurchases ();
		// Duplicates are skipped, and the record is marked dirty only when a name is actually
		// added.
		if (!saveGame.achievementsToCollectReward.Contains (achievement.name)) {
			saveGame.achievementsToCollectReward.Add (achievement.name);
			dirty = true;
		}
	}
	
	public void CollectReward (BravoMission achievement)
	{
		RestorePurchases ();
		// The reward is granted before the name is removed, and it is granted even if the name was
		// not pending.
		achievement.GetReward ().type.GiveReward (achievement);
		saveGame.achievementsToCollectReward.Remove (achievement.name);
		dirty = true;
	}
	
	public List <string> GetRewardsToCollect ()
	{
		RestorePurchases ();
		// Returns the stored list itself, so changes made through it alter the record without
		// setting the dirty flag.
		return saveGame.achievementsToCollectReward;
	}

	public bool IsDailyChallengeRewardAvailable ()
	{
		RestorePurchases ();
		return saveGame.dailyChallengeRewardAvailable;
	}

	public void SetDailyChallengeRewardAvailable (bool value)
	{
		RestorePurchases ();
		saveGame.dailyChallengeRewardAvailable = value;
		dirty = true;
	}

	public bool IsStartPlay ()
	{
		// Reading clears the flag, so only the first caller after SetStartPlay(true) sees true.
		bool isStartPlay = startPlay;
		startPlay = false;
		return isStartPlay;
	}

	public bool IsDirty {
		get {
			return dirty;
		}
	}
}
