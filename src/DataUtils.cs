/*
 * Static helpers for the store and game UI. They resolve a purchasable's price from saved upgrade
 * level, filter items the purchase manager allows, parse price strings leniently, and mark one
 * helmet as equipped while saving every helmet record. Files are downloaded to and read from the
 * path `DataStore` gives for a name. The remaining helpers format quantities per level type, print
 * lists, and make weighted random picks that are validated by `CheckProbabilityList` first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class DataUtils {

	private static readonly System.Random pickRandom = new System.Random();

	/// <summary>
	/// Upgradable is tested first, so an object implementing both interfaces gets the level-based
	/// price. The result stays Vector3.zero when neither interface matches or the saved data is not
	/// `IDataUpgradable`.
	/// </summary>
	public static Vector3 GetPrice(IPurchasable purchasable) {

		Vector3 retVal = Vector3.zero;

		if (purchasable is IPurchasableUpgradable) {

			IData itemSaved = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK());
			if (itemSaved is IDataUpgradable) {

				int level = ((IDataUpgradable) itemSaved).GetLevel();

				retVal = ((IPurchasableUpgradable) purchasable).GetPrice(level);

			}

		} else if (purchasable is IPurchasableSimple) {
			
			retVal = ((IPurchasableSimple) purchasable).GetPrice();
			
		}

		return retVal;

	}

	/// <summary>
	/// Builds a new list in the input's order and leaves the input untouched.
	/// </summary>
	public static List<IPurchasable> ClearPurchasableList(List<IPurchasable> list) {
		List<IPurchasable> retVal = new List<IPurchasable>();
		foreach (IPurchasable pc in list) {
			if (GlobalPurchaseManager.Instance.CanBuyPurchasable(pc)) {
				retVal.Add (pc);
			}
		}
		return retVal;
	}
	
	/// <summary>
	/// Tries the whole string, then without its first character (e.g. "$1.99" gives 1.99), then
	/// without its last. Only one character is stripped per try, so "$1.99€" gives 0. Null or empty
	/// gives 0.
	/// </summary>
	public static float CleanPriceString(string price) {
		float result = 0;
		if (price != null) {
			try {
				result = float.Parse(price);
			} catch (Exception e) {
				Debug.Log(e.ToString());
				try {
					result = float.Parse(price.Remove(0, 1));
				} catch (Exception ex) {
					Debug.Log(ex.ToString());
					try {
						result = float.Parse(price.Remove(price.Length - 1, 1));
					} catch (Exception exc) {
						result = 0;
						Debug.Log(exc.ToString());
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Every saved helmet is rewritten and saved: the one whose ID equals the helmet's FK gets
	/// STATE_EQUIPED, all others get an empty description. Each helmet data must implement
	/// `IDataDescription`, or the cast throws.
	/// </summary>
	public static void EquipHelmet(IPurchasable helmet) {

			List<IData> unlockedItemsHelmet = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET);

			foreach (IData id in unlockedItemsHelmet) {

				if  (id.GetID().Equals(helmet.GetFK())) {

					((IDataDescription) id).SetDescription(Constants.STATE_EQUIPED);
					PlayerSaveGame.GetInstance().UpdatePurchased(id, false);
				
				} else {

					((IDataDescription) id).SetDescription(string.Empty);
					PlayerSaveGame.GetInstance().UpdatePurchased(id, false);

				}
			}


	}
	
	/// <summary>
	/// `DownloadFile` blocks until done and replaces any existing file at that path. Failures
	/// propagate to the caller, unlike `ReadFileFromDisk`.
	/// </summary>
	public static void SaveFileToDisk (string url, string fileName) {
		DataStore<UnityEngine.Object> ds = new DataStore<UnityEngine.Object>();
		string UrlToWrite = ds.GetPath(fileName);	
		
		WebClient webClient = new WebClient();
		webClient.DownloadFile(url, UrlToWrite);
	
	}
	
	/// <summary>
	/// Any read failure is logged and yields null, so callers must handle null.
	/// </summary>
	public static string ReadFileFromDisk  (string fileName) {
		DataStore<UnityEngine.Object> ds = new DataStore<UnityEngine.Object>();
		string UrlToWrite = ds.GetPath(fileName);	
		string retVal;
		try {
			retVal = File.ReadAllText(UrlToWrite);
		} catch (Exception e) {
			retVal = null;
			Debug.Log (e.ToString());
		}
		return retVal;
	}

	/// <summary>
	/// Count types truncate toward zero: 12.7 gives "12", and negatives give "0". Height and
	/// velocity keep two decimals, so 3.456 gives "3.46". Unlisted types give an empty string.
	/// </summary>
	public static string GetFormattedQuantityByLevelType (float quantity, Pedestal.LevelType levelType) {
		string result = string.Empty;
		switch (levelType) {
			case Pedestal.LevelType.DISTANCE: 		// distance
			case Pedestal.LevelType.GET_POINTS: 		// points
			case Pedestal.LevelType.COLLECT_COINS: 		// collected coins
			case Pedestal.LevelType.JUMP_OBJECTS:  		// jumped objects
			case Pedestal.LevelType.JUMP_VEHICLES: 		// jumped vehicles
			case Pedestal.LevelType.JUMP_FENCES:   		// jumped fences
			case Pedestal.LevelType.PASS_UNDER_FENCE:   // passed under fence
			case Pedestal.LevelType.JUMP_TIMES:    		// jumped times

			case Pedestal.LevelType.ROLL_TIMES:    		// rolled times
			case Pedestal.LevelType.SLIDE_TIMES:   		// slided times
			case Pedestal.LevelType.CHANGE_LANE_TIMES:  // changed lane times
			case Pedestal.LevelType.DESTROY_VEHICLES:   // destroyed vehicles
			case Pedestal.LevelType.DESTROY_OBJECTS:    // destroyed objects
			case Pedestal.LevelType.KICK_BALLS:       	// Kicked balls
			case Pedestal.LevelType.KICK_CONES:       	// Kicked cones

			case Pedestal.LevelType.DESTROY_BOSS:    	// destroyed boss
			case Pedestal.LevelType.OVERTAKE_FB_FRIEND: // Overtake FB friend
			case Pedestal.LevelType.BEAT_PLAYERS:       // Beat players
			case Pedestal.LevelType.PASS_UNDER_TREES:   // Pass under trees

			case Pedestal.LevelType.JUMP_POLICE_CARS:   // Jump police cars
			case Pedestal.LevelType.JUMP_FOOTBALL_PLAYERS:  	// Jump Football players
			case Pedestal.LevelType.JUMP_REFEREES:  	// Jump Referres
			case Pedestal.LevelType.USE_HELMET:  	    // Use Helmet

			case Pedestal.LevelType.DONT_TOUCH_GROUND: 	// Don't touch the ground
				if (quantity < 0) {
					result = "0";
				} else {
					result = ((int) quantity).ToString();
				}
				break;
			case Pedestal.LevelType.REACH_HEIGHT:       // height
			case Pedestal.LevelType.GET_VELOCITY:       // velocity
				result = quantity.ToString("0.00");
				break;
		}

		return result;
	}

	/// <summary>
	/// [1,2,3] gives "[1,2,3]" and an empty list gives "[]". The trailing comma is removed only
	/// when there is at least one item.
	/// </summary>
	public static string ListToString<T>( List<T> inputList ) {
		string result = "[";
		foreach (T item in inputList) {
			result += item.ToString()+",";
		}
		return (inputList.Count > 0 ? result.Remove(result.Length-1) : result)+"]";
	}

	/// <summary>
	/// Draws 1 to 100 and walks cumulative whole percents. With {0.2,0.5,0.3} the totals are 20,
	/// 70, 100, so a draw of 55 picks the second item. Each weight is truncated by (int)(p*100), so
	/// 0.333 counts as 33. If the totals end below 100, high draws match nothing and default(T) is
	/// returned, as it is for invalid input.
	/// </summary>
	public static T GetRandomValueByProbability<T>(T[] data, float[] probabilityList) {

		T retVal = default(T);

		if (! CheckProbabilityList(data, probabilityList)) {
			
			Debug.LogError("Input data is incorrect");
			return retVal;

		}

		// A dedicated generator is used so the shared Unity generator's sequence is left untouched.

		int randomPercent = pickRandom.Next(1, 101);

		int iteration = 0;

		for (int i = 0; i < probabilityList.Length; i++) {

			iteration += (int) (probabilityList[i] * 100);

			if (randomPercent <= iteration) {

				retVal = data[i];

				break;
			}

		}

		return retVal;
	}

	/// <summary>
	/// Rejects null or empty arrays, a sum not exactly 1 and unequal lengths, logging an error for
	/// each. The sum uses exact float equality, so rounding in the sum leads to rejection.
	/// </summary>
	private static bool CheckProbabilityList<T>(T[] data, float[] probabilityList) {

		float sum = 0;

		if ((data == null  || data.Length == 0) || (probabilityList == null || probabilityList.Length == 0)) {
		
			Debug.LogError("Your input data is incorrect. Some of the lists are null or empty.");
			
			return false;
			
		}

		for ( int i = 0; i < probabilityList.Length; i++ ) {
			
			sum += probabilityList[i];
			
		}
		
		if (sum != 1) {
			
			Debug.LogError("Your probability list is incorrect. The sum of all the values of the list needs to be exactly 1.");
			
			return false;
			
		}
		
		if (data.Length != probabilityList.Length) {
			
			Debug.LogError("Your input data is incorrect. The length of both lists has to be equal.");
			
			return false;
			
		}
		
		return true;
	}
}
