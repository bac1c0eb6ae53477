// Stand-in for the Facebook SDK's FB: a local player, and the Graph calls the game makes answered from what it posted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

// Every answer reaches its delegate synchronously, inside the call.
public static class FB
{
	const string LocalUserId = "100000000000001";
	const string LocalUserName = "Player";
	const string LocalAccessToken = "local-access-token";
	const string AppName = "Local App";

	static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	static readonly List<Dictionary<string, object>> requests = new List<Dictionary<string, object>>();
	static int lastId;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return "100000000000000"; } }
	public static string UserId { get { return IsLoggedIn ? LocalUserId : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? LocalAccessToken : ""; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (!IsInitialized)
		{
			Answer(callback, null, "FB.Login called before FB.Init");
			return;
		}
		IsLoggedIn = true;
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken } }), null);
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	public static void PublishInstall(FacebookDelegate callback = null)
	{
		Debug.Log("FB.PublishInstall " + AppId);
		Answer(callback, "true", null);
	}

	public static void ActivateApp()
	{
		Debug.Log("FB.ActivateApp " + AppId);
	}

	// The link the app was opened with: the GAME_DEEP_LINK setting; with none, "null", the text the game's readers take for none.
	// Unlike the other calls it is answered as the SDK's native side answers it: a second later, not inside the call.
	public static void GetDeepLink(FacebookDelegate callback)
	{
		string link = Environment.GetEnvironmentVariable("GAME_DEEP_LINK");
		GameObject native = new GameObject("FacebookDeepLink");
		UnityEngine.Object.DontDestroyOnLoad(native);
		DeepLinkAnswer answer = native.AddComponent<DeepLinkAnswer>();
		answer.callback = callback;
		answer.link = string.IsNullOrEmpty(link) ? "null" : link;
		answer.Invoke("Send", 1f);
	}

	class DeepLinkAnswer : MonoBehaviour
	{
		public FacebookDelegate callback;
		public string link;

		void Send()
		{
			Answer(callback, link, null);
			Destroy(gameObject);
		}
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
			Answer(callback, null, "Feed dialog needs a logged-in user");
		else
			Answer(callback, Json.Serialize(new Dictionary<string, object> { { "id", UserId + "_" + NextId() } }), null);
	}

	// There are no friends to pick, so a dialog without named recipients ends cancelled.
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, null, "App request dialog needs a logged-in user");
			return;
		}
		IEnumerable<string> chosen = (to ?? new string[0]).Where(id => excludeIds == null || !excludeIds.Contains(id)).Distinct();
		List<object> sent = chosen.Take(maxRecipients ?? int.MaxValue).Cast<object>().ToList();
		if (sent.Count == 0)
		{
			Answer(callback, Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }), null);
			return;
		}
		string requestId = NextId();
		foreach (string id in sent) AddRequest(requestId, id, message, data);
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "request", requestId }, { "to", sent } }), null);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		string path = query;
		Dictionary<string, string> args = new Dictionary<string, string>();
		int q = path.IndexOf('?');
		if (q >= 0)
		{
			foreach (string pair in path.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			path = path.Substring(0, q);
		}
		if (formData != null) foreach (KeyValuePair<string, string> kv in formData) args[kv.Key] = kv.Value;
		int scheme = path.IndexOf("://", StringComparison.Ordinal);
		if (scheme >= 0) path = path.Substring(Math.Max(path.IndexOf('/', scheme + 3), scheme + 2) + 1);
		List<string> parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		if (parts.Count > 0 && parts[0].StartsWith("v") && parts[0].Contains(".")) parts.RemoveAt(0);
		string node = parts.Count > 0 ? (parts[0] == "me" ? LocalUserId : parts[0]) : "";
		string edge = parts.Count > 1 ? parts[1] : null;

		if (edge == "picture")
		{
			int w, h;
			int.TryParse(Arg(args, "width"), out w);
			int.TryParse(Arg(args, "height"), out h);
			Texture2D texture = new Texture2D(w > 0 ? w : 50, h > 0 ? h : 50);
			texture.name = node + "/picture";
			Answer(callback, "", null, texture);
			return;
		}
		if (!IsLoggedIn)
		{
			Answer(callback, null, "An active access token must be used to query information about the current user.");
			return;
		}
		object answer = Graph(method, node, edge, args);
		if (answer == null)
			Answer(callback, null, "Unsupported " + method + " request: " + query);
		else
			Answer(callback, answer is string ? (string)answer : Json.Serialize(answer), null);
	}

	// The Graph answer as JSON objects, or null when the store has nothing for the call.
	static object Graph(HttpMethod method, string node, string edge, Dictionary<string, string> args)
	{
		if (edge == null)
		{
			if (method == HttpMethod.GET && node == LocalUserId)
			{
				Dictionary<string, object> me = User(LocalUserId);
				me["first_name"] = LocalUserName;
				if (Arg(args, "fields").Contains("friends")) me["friends"] = Data(new List<object>());
				return me;
			}
			Dictionary<string, object> request = requests.FirstOrDefault(r => (string)r["id"] == node);
			if (request == null) return null;
			if (method == HttpMethod.GET) return request;
			if (method != HttpMethod.DELETE) return null;
			requests.Remove(request);
			return "true";
		}
		switch (edge)
		{
			case "friends":
			case "likes":
				return method == HttpMethod.GET ? Data(new List<object>()) : null;
			case "scores":
				if (method == HttpMethod.POST)
				{
					long score;
					if (!long.TryParse(Arg(args, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) return null;
					scores[node] = score;
					return "true";
				}
				int limit;
				if (!int.TryParse(Arg(args, "limit"), out limit) || limit <= 0) limit = int.MaxValue;
				return Data(scores.Where(s => node == AppId || s.Key == node).OrderByDescending(s => s.Value).Take(limit)
					.Select(s => (object)new Dictionary<string, object> { { "user", User(s.Key) }, { "score", s.Value }, { "application", App() } }).ToList());
			case "apprequests":
				if (method == HttpMethod.GET)
					return Data(requests.Where(r => (string)((Dictionary<string, object>)r["to"])["id"] == node).Cast<object>().ToList());
				string requestId = NextId();
				AddRequest(requestId, node, Arg(args, "message"), Arg(args, "data"));
				return new Dictionary<string, object> { { "request", requestId }, { "to", new List<object> { node } } };
			case "notifications":
				return method == HttpMethod.POST ? new Dictionary<string, object> { { "success", true } } : null;
		}
		// An Open Graph action such as "app:challenge" is published and answers its new id.
		return method == HttpMethod.POST && edge.Contains(":") ? new Dictionary<string, object> { { "id", NextId() } } : null;
	}

	static void AddRequest(string requestId, string to, string message, string data)
	{
		Dictionary<string, object> request = new Dictionary<string, object>
		{
			{ "id", requestId + "_" + to },
			{ "application", App() },
			{ "to", User(to) },
			{ "from", User(LocalUserId) },
			{ "message", message ?? "" },
			{ "created_time", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture) }
		};
		if (!string.IsNullOrEmpty(data)) request["data"] = data;
		requests.Add(request);
	}

	// Only the local player has a known name; anyone else is named by the id the game gave.
	static Dictionary<string, object> User(string id)
	{
		return new Dictionary<string, object> { { "id", id }, { "name", id == LocalUserId ? LocalUserName : id } };
	}

	static Dictionary<string, object> App()
	{
		return new Dictionary<string, object> { { "id", AppId }, { "name", AppName } };
	}

	static Dictionary<string, object> Data(List<object> items)
	{
		return new Dictionary<string, object> { { "data", items } };
	}

	static string Arg(Dictionary<string, string> args, string key)
	{
		string value;
		return args.TryGetValue(key, out value) ? value : "";
	}

	static string NextId()
	{
		return (++lastId).ToString(CultureInfo.InvariantCulture);
	}

	static void Answer(FacebookDelegate callback, string text, string error, Texture2D texture = null)
	{
		if (callback != null) callback(new FBResult(text, error, texture));
	}
}
