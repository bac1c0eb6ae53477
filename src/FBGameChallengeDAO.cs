using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// The game's part of a challenge app request, carried as JSON in the request's data:
/// {"type": TYPE_CHALLENGE or TYPE_RESULT, "id": challenge id, "challenge_score": 1200, "won": false,
///  "user": {"id": sender id, "first_name": sender name}}.
/// The id is made by the challenger, so the answer names the same challenge on both sides.
/// </summary>
public class FBGameChallengeDAO {

	public const string TYPE_CHALLENGE = "FACEBOOK_CHALLENGE_OBJECT_ID";
	public const string TYPE_RESULT = "FACEBOOK_RESULT_OBJECT_ID";

	public string Type;
	public string Id;
	public int ChallengedScore;
	/// <summary>
	/// In a result: whether the challenged player (the result's sender) won.
	/// </summary>
	public bool Won;
	public FBUserDAO User;

	public FBGameChallengeDAO(string type, string id, int challengedScore, bool won, FBUserDAO user)
	{
		Type = type;
		Id = id;
		ChallengedScore = challengedScore;
		Won = won;
		User = user;
	}

	/// <summary>
	/// Null when the data is not a JSON object (an invitation's data, for one).
	/// </summary>
	public static FBGameChallengeDAO Parse(string data)
	{
		Dictionary<string, object> json = data != null ? Json.Deserialize(data) as Dictionary<string, object> : null;
		if (json == null)
		{
			return null;
		}
		FBUserDAO sender = null;
		Dictionary<string, object> user = Get(json, "user") as Dictionary<string, object>;
		if (user != null)
		{
			Dictionary<string, string> profile = new Dictionary<string, string>();
			profile.Add("id", Get(user, "id") as string);
			profile.Add("first_name", Get(user, "first_name") as string);
			sender = new FBUserDAO(profile);
		}
		return new FBGameChallengeDAO(Get(json, "type") as string, Get(json, "id") as string,
		                              Convert.ToInt32(Get(json, "challenge_score")), Convert.ToBoolean(Get(json, "won")), sender);
	}

	public string ToJson()
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("type", Type);
		json.Add("id", Id);
		json.Add("challenge_score", ChallengedScore);
		json.Add("won", Won);
		if (User != null)
		{
			json.Add("user", new Dictionary<string, object> { { "id", User.id }, { "first_name", User.name } });
		}
		return Json.Serialize(json);
	}

	private static object Get(Dictionary<string, object> json, string key)
	{
		return json.ContainsKey(key) ? json[key] : null;
	}
}
