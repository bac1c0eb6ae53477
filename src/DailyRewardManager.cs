/*
 * Picks and grants daily rewards. SelectNewRewardList reloads reward offers of the listed types
 * and keeps the first entries as the current list. SelectReward then grants one by index, adds its
 * amount to the saved item and stamps tomorrow's date on the daily reward record.
 * CanBeRewardedToday compares that stamp with the clock, so a reward is offered again once the
 * next midnight has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardManager {

	public const int DEFAULT_MAX_REWARDS_TO_SHOW = 9;
	
	private const float MIN_TIME_BETWEEN_REWARDS = 1f * 24.0f * 60.0f * 60.0f;
	
	private const int MAX_REWARD_AMOUNT = 3;
	
	private static DailyRewardManager thisManager;
	
	/// <summary>
	/// Type ids that GetRewardList loads in this order; their order sets the order of the reward
	/// list.
	/// </summary>
	private int[] REWARD_TYPE_IDENTIFIERS = new int[] { 
		12,
		10
	};
	
	private List<IPurchasable> rewardList;
	
	private DailyRewardManager() {
		rewardList = null;
	}
	
	public static DailyRewardManager GetInstance() {
		if(thisManager == null) {
			thisManager = new DailyRewardManager();
		}
		return thisManager;
	}
	
	public bool IsInitialized() {
		return rewardList != null && rewardList.Count > 0;
	}
	
	/// <summary>
	/// The list is reloaded on each call and cut to its first entries: with 5 offers and maxRewards
	/// -1, the limit becomes 9 and is then clamped to 5. A maxRewards of 0 leaves an empty list,
	/// after which IsInitialized reports false.
	/// </summary>
	public List<IPurchasable> SelectNewRewardList(int maxRewards) {
		List<IPurchasable> resultList = GetRewardList(true);
		
		if(resultList != null) {
			int listCount = resultList.Count;
			if(maxRewards < 0) {
				maxRewards = DEFAULT_MAX_REWARDS_TO_SHOW;
			}
			if(maxRewards > listCount) {
				maxRewards = listCount;
			}
		
			resultList = resultList.GetRange(0, maxRewards);
			this.rewardList = resultList;
		}
		return resultList;
	}
	
	public IPurchasable SelectReward(int index) {
		IPurchasable result = null;
		// index refers to the trimmed list stored by SelectNewRewardList.
		if(index >= 0 && rewardList != null && rewardList.Count > index) {
			result = rewardList[index];
			SelectReward(result);
		}
		return result;
	}
	
	private void SelectReward(IPurchasable reward) {
		if(reward != null) {
			int amount = GetRewardAmount(reward);
			ItemSimple itemSimple = null;
			
			// For daily reward entries, the item behind the FK holds as its value the FK of the
			// item that actually receives the amount.
			if (reward.GetDataType() == GlobalItemManager.TYPE_DATA_DAILYREWARD) {
				IData itemData = GlobalItemManager.Instance.GetSavedOrDefaultData(reward.GetFK());
				int easterEggItemFK = Mathf.FloorToInt(((ItemSimple) itemData).GetItemValue());
				IData easterEggItemData = GlobalItemManager.Instance.GetSavedOrDefaultData(easterEggItemFK);
				itemSimple = (ItemSimple) easterEggItemData;
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins (SFGameAnalyticsManager.CoinTransaction.DailyReward, reward.GetName(), new Vector3(amount, 0, 0));
			} else {
				itemSimple = (ItemSimple) GlobalItemManager.Instance.GetSavedOrDefaultData(reward.GetFK());
			}
			
			itemSimple.amount += amount;
			PlayerSaveGame.GetInstance().UpdatePurchased(itemSimple, false);
			
			List<IData> dailyReward = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_DAILYREWARD);
			if(dailyReward != null && dailyReward.Count > 0) {
				ItemSimple itemReward = (ItemSimple) dailyReward[0];
				// This short date is what CanBeRewardedToday parses back, so both sides rely on
				// the same culture's "d" format.
				itemReward.description = GetTomorrowTime().ToString("d");
				PlayerSaveGame.GetInstance().UpdatePurchased(itemReward, false);
			}
			
			AnalyticsManager.GetInstance().TrackEvent("DailyReward", AnalyticsManager.GetInstance().ParamsFactory.DailyReward(reward.GetName()), false);
			CheckAwards(itemSimple);
		}
	}
	
	
	public int GetRewardsCount() {
		int count = 0;
		if(rewardList != null) {
			count = rewardList.Count;
		}
		return count;
	}

	public void CheckAwards(ItemSimple item) {	
	}
	
	/// <summary>
	/// Daily reward entries carry their amount as the item value, floored, so 3.7 gives 3; every
	/// other reward grants 1.
	/// </summary>
	public int GetRewardAmount(IPurchasable reward) {
		int amount = 1;
		if(reward.GetDataType() == GlobalItemManager.TYPE_DATA_DAILYREWARD) {
			ItemSimple item = (ItemSimple) reward;
			amount = Mathf.FloorToInt(item.GetItemValue());
		} else {
			amount = 1;
		}
		
		return amount;
	}
	
	private List<IPurchasable> GetRewardList() {
		return GetRewardList(false);
	}
	private List<IPurchasable> GetRewardList(bool refresh) {
		List<IPurchasable> list = new List<IPurchasable>();
		// When a list is already cached and refresh is false, nothing is loaded and a new empty
		// list is returned.
		if(rewardList == null || refresh) {
			for(int i = 0, size = REWARD_TYPE_IDENTIFIERS.Length; i < size; i++) {
				List <IPurchasable> aux = GlobalPurchaseManager.Instance.LoadDefaultDataByType(REWARD_TYPE_IDENTIFIERS[i]);
				list.AddRange(aux);
			}
			
			this.rewardList = list;
		}
		
		return list;	
	}
	
	private static DateTime GetTodayTime() {
		DateTime result;
		string todayString = DateTime.Now.ToString("d");
		result = DateTime.Parse(todayString);
		
		return result;
	}
	
	/// <summary>
	/// Formatting with "d" and parsing back drops the time of day, so any moment yields midnight at
	/// the start of the next day.
	/// </summary>
	private static DateTime GetTomorrowTime() {
		DateTime result;
		string todayString = DateTime.Now.AddDays(1).ToString("d");
		result = DateTime.Parse(todayString);
		
		return result;
	}
		
	public bool CanBeRewardedToday() {
		bool result = false;
		List<IData> dailyReward = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_DAILYREWARD);
		
		if(dailyReward != null && dailyReward.Count > 0) {
			ItemSimple itemReward = (ItemSimple) dailyReward[0];
			
			DateTime now = DateTime.Now;
			DateTime parseResult = DateTime.MinValue;
			
			string desc = itemReward.description;

			// An empty description means no reward was ever taken; DateTime.MinValue then makes
			// the reward available.
			if(!desc.Equals(string.Empty)) {
				parseResult = DateTime.Parse(itemReward.description);
			}
			
			double totalSeconds = (now - parseResult).TotalSeconds;

			// True once now has passed the stored midnight; the result is also false when no daily
			// reward record exists.
			result = totalSeconds > 0;
			
		}
		
		return result;
	}
}
