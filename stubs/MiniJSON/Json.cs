// Stand-in for MiniJSON's Json (also the base of the Facebook SDK's copies): System.Text.Json parses,
// and the result is given back as MiniJSON's callers expect it: Dictionary<string, object>,
// List<object>, string, long, double, bool or null. Text that is not JSON gives null; as MiniJSON's parser, the
// first value is read and what follows it is left ("{...}/0" gives the object).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public class Json
	{
		protected Json() { }

		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				var reader = new Utf8JsonReader(System.Text.Encoding.UTF8.GetBytes(json));
				using (JsonDocument doc = JsonDocument.ParseValue(ref reader)) return Value(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Value(p.Value);
					return d;
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				// Numbers like 1e5, or whole numbers beyond long, come back as a double here,
				// while MiniJSON's parser gives 0.
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
