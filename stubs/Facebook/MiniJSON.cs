// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json: real JSON through Newtonsoft.Json, in MiniJSON's shapes.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Dictionary<string, object>, List<object>, string, long, double, bool or null; null for text that is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				{
					JToken token = JToken.ReadFrom(reader);
					// Unlike MiniJSON, which parses the first value and ignores any text after it,
					// this returns null when anything follows the value.
					return reader.Read() ? null : Plain(token);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Plain(p.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken t in (JArray)token) list.Add(Plain(t));
					return list;
				case JTokenType.Integer:
					object v = ((JValue)token).Value;
					return v is long ? v : (object)(double)token;
				case JTokenType.Float: return (double)token;
				case JTokenType.Boolean: return (bool)token;
				case JTokenType.Null: return null;
				default: return (string)token;
			}
		}
	}
}
