// Stand-in for MiniJSON: Json.Serialize / Json.Deserialize with MiniJSON's types, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions stringOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Read(doc.RootElement);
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
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(Read(i));
					return l;
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string) sb.Append(JsonSerializer.Serialize((string)v, stringOptions));
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry p in (IDictionary)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, p.Key.ToString());
					sb.Append(':');
					Write(sb, p.Value);
				}
				sb.Append('}');
			}
			else if (v is IList)
			{
				sb.Append('[');
				bool first = true;
				foreach (object i in (IList)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, i);
				}
				sb.Append(']');
			}
			else if (v is float) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is double) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is char) Write(sb, v.ToString());
			else if (v is IConvertible && v.GetType().IsPrimitive || v is decimal) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
			else Write(sb, v.ToString());
		}
	}
}
