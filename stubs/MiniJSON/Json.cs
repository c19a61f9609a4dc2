// Stand-in for the MiniJSON plug-in that the game uses (MiniJSON.Json.Deserialize). It can't be had
// here, so this replacement hands the parsing on to System.Text.Json and returns MiniJSON's shapes.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Object to Dictionary<string, object>, array to List<object>, whole number to long, other
		// number to double, true/false to bool, null to null; null for text that is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) { return null; }
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) { return Convert(doc.RootElement); }
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) { dict[p.Name] = Convert(p.Value); }
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) { list.Add(Convert(item)); }
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				if (e.TryGetInt64(out long l)) { return l; }
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}
