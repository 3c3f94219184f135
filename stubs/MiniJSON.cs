// Stand-in for MiniJSON and the Facebook SDK's copy of it (Facebook.MiniJSON): JSON to and from plain objects, through System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (var x in e.EnumerateArray()) l.Add(Read(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary d:
					w.WriteStartObject();
					foreach (DictionaryEntry kv in d)
					{
						w.WritePropertyName(kv.Key.ToString());
						Write(w, kv.Value);
					}
					w.WriteEndObject();
					break;
				case IList l:
					w.WriteStartArray();
					foreach (var x in l) Write(w, x);
					w.WriteEndArray();
					break;
				case float f: w.WriteNumberValue(f); break;
				case double f: w.WriteNumberValue(f); break;
				// Only int and long are written as numbers here. Other integer types and decimal
				// fall to the default case and come out as quoted strings in this stub, whereas
				// MiniJSON writes them as numbers.
				case int or long: w.WriteNumberValue(System.Convert.ToInt64(o)); break;
				default: w.WriteStringValue(o.ToString()); break;
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);
		public static string Serialize(object obj) => global::MiniJSON.Json.Serialize(obj);
	}
}
