using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Graph URLs and readers of the Graph answers, in the shapes FacebookIntegration casts them to.
/// </summary>
public class FBUtilComunication {

	public static string GetPictureURL(string userId, int width, int height)
	{
		return "/" + userId + "/picture?type=square&height=" + height + "&width=" + width;
	}

	/// <summary>
	/// A dialog closed by the player answers {"cancelled": true}; anything else is not cancelled.
	/// </summary>
	public static bool DeserializeJSONResultCancelled(string response)
	{
		Dictionary<string, object> result = Json.Deserialize(response) as Dictionary<string, object>;
		return result != null && result.ContainsKey("cancelled") && Convert.ToBoolean(result["cancelled"]);
	}

	/// <summary>
	/// Plain values of /me as text, e.g. {"id":"1","first_name":"Ann"}.
	/// </summary>
	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{
		return ToProfile(Json.Deserialize(response) as Dictionary<string, object>);
	}

	/// <summary>
	/// The friends.data list of /me, each friend as a profile of text values.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{
		List<object> friends = new List<object>();
		Dictionary<string, object> me = Json.Deserialize(response) as Dictionary<string, object>;
		if (me != null && me.ContainsKey("friends"))
		{
			foreach (object friend in GetData(me["friends"] as Dictionary<string, object>))
			{
				friends.Add(ToProfile(friend as Dictionary<string, object>));
			}
		}
		return friends;
	}

	public static List<object> DeserializeScores(string response)
	{
		return GetData(Json.Deserialize(response) as Dictionary<string, object>);
	}

	public static List<object> DeserializeMeScores(string response)
	{
		return GetData(Json.Deserialize(response) as Dictionary<string, object>);
	}

	public static List<object> DeserializeAppRequest(string response)
	{
		return GetData(Json.Deserialize(response) as Dictionary<string, object>);
	}

	public static List<object> DeserializeLikes(string response)
	{
		return GetData(Json.Deserialize(response) as Dictionary<string, object>);
	}

	/// <summary>
	/// Graph lists come as {"data": [...]}; a missing list reads as empty.
	/// </summary>
	private static List<object> GetData(Dictionary<string, object> response)
	{
		List<object> data = response != null && response.ContainsKey("data") ? response["data"] as List<object> : null;
		return data != null ? data : new List<object>();
	}

	private static Dictionary<string, string> ToProfile(Dictionary<string, object> json)
	{
		Dictionary<string, string> profile = new Dictionary<string, string>();
		if (json != null)
		{
			foreach (KeyValuePair<string, object> field in json)
			{
				if (field.Value != null && !(field.Value is Dictionary<string, object>) && !(field.Value is List<object>))
				{
					profile.Add(field.Key, Convert.ToString(field.Value, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
		}
		return profile;
	}
}
