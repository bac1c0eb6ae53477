// Stand-in for the Facebook SDK's FB: a small local social service. Its app, accounts, the player's friends, their
// scores and requests come from FacebookService.json beside the program; what the game posts (scores, requests, feed,
// Open Graph actions, notifications) is kept in facebook_service.json under the persistent data folder, so a later
// start sees it. Every Graph call is answered from that data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

// Every answer reaches its delegate on a later frame, after the call has returned, as the SDK answers.
public static class FB
{
	const string LocalAccessToken = "local-access-token";
	const string ServiceFile = "FacebookService.json";
	const string PostedFile = "facebook_service.json";
	// The friends the player ticks in the request dialog (names or ids, comma-separated); none: the dialog is closed.
	const string RequestToSetting = "FACEBOOK_REQUEST_TO";

	static Dictionary<string, object> service;
	static Dictionary<string, object> posted;
	static int launchScene = -1;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return (string)App()["id"]; } }
	public static string UserId { get { return IsLoggedIn ? Player : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? LocalAccessToken : ""; } }

	static string Player { get { return (string)Service()["player"]; } }
	static Dictionary<string, object> Posted { get { Service(); return posted; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
	{
		if (!IsInitialized) launchScene = Application.loadedLevel;
		IsInitialized = true;
		if (onInitComplete != null) Scheduler.Answer(onInitComplete);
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

	// The link the app was opened with: the GAME_DEEP_LINK setting; with none, "null", the text the game's readers take for none.
	// It is answered as the SDK's native side answers it: a second later, and not
	// before the game can show it: a query from the scene the SDK was started on (the launch screen) waits for a second of the next.
	public static void GetDeepLink(FacebookDelegate callback)
	{
		string link = Environment.GetEnvironmentVariable("GAME_DEEP_LINK");
		GameObject native = new GameObject("FacebookDeepLink");
		UnityEngine.Object.DontDestroyOnLoad(native);
		DeepLinkAnswer answer = native.AddComponent<DeepLinkAnswer>();
		answer.callback = callback;
		answer.link = string.IsNullOrEmpty(link) ? "null" : link;
		answer.at = Time.time + 1f;
	}

	class DeepLinkAnswer : MonoBehaviour
	{
		public FacebookDelegate callback;
		public string link;
		public float at;

		void Update()
		{
			if (Application.loadedLevel == launchScene) at = Time.time + 1f;
			else if (Time.time >= at)
			{
				Answer(callback, link, null);
				Destroy(gameObject);
			}
		}
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, null, "Feed dialog needs a logged-in user");
			return;
		}
		string id = Player + "_" + NextId();
		Post("feed", new Dictionary<string, object> { { "id", id }, { "from", Player }, { "to", string.IsNullOrEmpty(toId) ? Player : toId },
			{ "link", link }, { "name", linkName }, { "caption", linkCaption }, { "description", linkDescription }, { "picture", picture } });
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "id", id } }), null);
	}

	// The dialog offers the player's friends; without named recipients it sends to those the player ticks (the setting).
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, null, "App request dialog needs a logged-in user");
			return;
		}
		IEnumerable<string> chosen = to ?? Ticked();
		List<object> sent = chosen.Where(id => excludeIds == null || !excludeIds.Contains(id)).Distinct()
			.Take(maxRecipients ?? int.MaxValue).Cast<object>().ToList();
		if (sent.Count == 0)
		{
			Answer(callback, Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }), null);
			return;
		}
		string requestId = NextId();
		foreach (string id in sent) AddRequest(requestId, id, message, data);
		Answer(callback, Json.Serialize(new Dictionary<string, object> { { "request", requestId }, { "to", sent } }), null);
	}

	static IEnumerable<string> Ticked()
	{
		string[] names = (Environment.GetEnvironmentVariable(RequestToSetting) ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		return Friends(Player).Where(id => names.Any(n => n.Trim() == id || n.Trim() == Name(id)));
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
		string node = parts.Count > 0 ? (parts[0] == "me" ? Player : parts[0]) : "";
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

	// The Graph answer as JSON objects, or null when the service has nothing for the call.
	static object Graph(HttpMethod method, string node, string edge, Dictionary<string, string> args)
	{
		if (edge == null)
		{
			if (method == HttpMethod.GET && Account(node) != null)
			{
				Dictionary<string, object> user = User(node);
				user["first_name"] = user["name"];
				if (Arg(args, "fields").Contains("friends")) user["friends"] = Data(Friends(node).Select(f => (object)User(f)).ToList());
				return user;
			}
			// A published Open Graph action, as the Graph gives it: its objects and properties under data.
			Dictionary<string, object> published = ((List<object>)Posted["actions"]).Cast<Dictionary<string, object>>().FirstOrDefault(a => (string)a["id"] == node);
			if (published != null && method == HttpMethod.GET)
				return new Dictionary<string, object> { { "id", node }, { "from", User((string)published["from"]) }, { "type", published["type"] }, { "application", App() },
					{ "data", published.Where(kv => kv.Key != "id" && kv.Key != "from" && kv.Key != "type").ToDictionary(kv => kv.Key, kv => kv.Value) } };
			Dictionary<string, object> request = Requests().FirstOrDefault(r => (string)r["id"] == node);
			if (request == null) return null;
			if (method == HttpMethod.GET) return Request(request);
			if (method != HttpMethod.DELETE) return null;
			RequestList().Remove(request);
			Save();
			return "true";
		}
		switch (edge)
		{
			case "friends":
				return method == HttpMethod.GET ? Data(Friends(node).Select(f => (object)User(f)).ToList()) : null;
			case "likes":
				return method == HttpMethod.GET ? Data(new List<object>()) : null;
			case "scores":
				Dictionary<string, object> scores = (Dictionary<string, object>)Posted["scores"];
				if (method == HttpMethod.POST)
				{
					long score;
					if (!long.TryParse(Arg(args, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) return null;
					scores[node] = score;
					Save();
					Debug.Log("FB score of " + Name(node) + ": " + score);
					return "true";
				}
				// The app's scoreboard holds the player's and the friends' scores; a user's, only that user's.
				List<string> who = node == AppId ? Friends(Player).Concat(new[] { Player }).ToList() : new List<string> { node };
				int limit;
				if (!int.TryParse(Arg(args, "limit"), out limit) || limit <= 0) limit = int.MaxValue;
				return Data(scores.Where(s => who.Contains(s.Key)).OrderByDescending(s => Convert.ToInt64(s.Value)).Take(limit)
					.Select(s => (object)new Dictionary<string, object> { { "user", User(s.Key) }, { "score", s.Value }, { "application", App() } }).ToList());
			case "apprequests":
				if (method == HttpMethod.GET)
					return Data(Requests().Where(r => (string)r["to"] == node).Select(r => (object)Request(r)).ToList());
				string requestId = NextId();
				AddRequest(requestId, node, Arg(args, "message"), Arg(args, "data"));
				return new Dictionary<string, object> { { "request", requestId }, { "to", new List<object> { node } } };
			case "notifications":
				if (method != HttpMethod.POST) return null;
				Post("notifications", new Dictionary<string, object> { { "to", node }, { "href", Arg(args, "href") }, { "template", Arg(args, "template") } });
				return new Dictionary<string, object> { { "success", true } };
		}
		// An Open Graph action such as "app:challenge" is published and answers its new id.
		if (method != HttpMethod.POST || !edge.Contains(":")) return null;
		string actionId = NextId();
		Dictionary<string, object> action = new Dictionary<string, object> { { "id", actionId }, { "from", node }, { "type", edge } };
		foreach (KeyValuePair<string, string> kv in args) action[kv.Key] = kv.Value;
		Post("actions", action);
		return new Dictionary<string, object> { { "id", actionId } };
	}

	static void AddRequest(string requestId, string to, string message, string data)
	{
		Dictionary<string, object> request = new Dictionary<string, object>
		{
			{ "id", requestId + "_" + to },
			{ "from", Player },
			{ "to", to },
			{ "message", message ?? "" },
			{ "created_time", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture) }
		};
		if (!string.IsNullOrEmpty(data)) request["data"] = data;
		RequestList().Add(request);
		Save();
		Debug.Log("FB request " + request["id"] + " from " + Name(Player) + " to " + Name(to) + ": " + message);
	}

	static void Post(string list, Dictionary<string, object> item)
	{
		((List<object>)Posted[list]).Add(item);
		Save();
		Debug.Log("FB " + list + ": " + Json.Serialize(item));
	}

	// A request as the Graph lists it: sender and recipient as users, with the app.
	static Dictionary<string, object> Request(Dictionary<string, object> r)
	{
		Dictionary<string, object> graph = new Dictionary<string, object>(r);
		graph["from"] = User((string)r["from"]);
		graph["to"] = User((string)r["to"]);
		graph["application"] = App();
		return graph;
	}

	static List<object> RequestList()
	{
		return (List<object>)Posted["requests"];
	}

	static IEnumerable<Dictionary<string, object>> Requests()
	{
		return RequestList().Cast<Dictionary<string, object>>();
	}

	// The service's data, read at first use; the posted part from the last start's file, else from the service's own.
	static Dictionary<string, object> Service()
	{
		if (service == null)
		{
			service = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, ServiceFile)));
			string file = Path.Combine(Application.persistentDataPath, PostedFile);
			posted = File.Exists(file) ? (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(file)) : new Dictionary<string, object>
			{
				{ "scores", service["scores"] }, { "requests", service["requests"] }, { "feed", new List<object>() },
				{ "actions", new List<object>() }, { "notifications", new List<object>() }, { "last_id", 0L }
			};
		}
		return service;
	}

	static void Save()
	{
		File.WriteAllText(Path.Combine(Application.persistentDataPath, PostedFile), Json.Serialize(posted));
	}

	static Dictionary<string, object> Account(string id)
	{
		return ((List<object>)Service()["accounts"]).Cast<Dictionary<string, object>>().FirstOrDefault(a => (string)a["id"] == id);
	}

	static List<string> Friends(string id)
	{
		Dictionary<string, object> account = Account(id);
		return account != null && account.ContainsKey("friends") ? ((List<object>)account["friends"]).Cast<string>().ToList() : new List<string>();
	}

	// Someone without an account is named by the id the game gave.
	static string Name(string id)
	{
		Dictionary<string, object> account = Account(id);
		return account != null ? (string)account["name"] : id;
	}

	static Dictionary<string, object> User(string id)
	{
		return new Dictionary<string, object> { { "id", id }, { "name", Name(id) } };
	}

	static Dictionary<string, object> App()
	{
		return new Dictionary<string, object>((Dictionary<string, object>)Service()["app"]);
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
		long id = Convert.ToInt64(Posted["last_id"]) + 1;
		Posted["last_id"] = id;
		return id.ToString(CultureInfo.InvariantCulture);
	}

	static void Answer(FacebookDelegate callback, string text, string error, Texture2D texture = null)
	{
		if (callback != null) Scheduler.Answer(() => callback(new FBResult(text, error, texture)));
	}
}
