// Stand-in for the GameAnalytics Unity SDK: each event is a log line.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics design: " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Debug.Log("GameAnalytics design: " + eventName + " = " + eventValue);
		}

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Debug.Log("GameAnalytics business: " + amount + " " + currency + " " + itemType + "/" + itemId + " " + cartType);
		}
	}
}
