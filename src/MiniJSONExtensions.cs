/*
 * Serializes a Hashtable to JSON by recursing through Write with one shared StringBuilder, testing
 * each value's type in a fixed order: null, dictionary, string, bool, list, then primitive number.
 * Anything else falls back to its ToString, written as a JSON string. Dictionary keys always go
 * through ToString, so a key of 1 is written as "1".
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Extension that writes a Hashtable as JSON text: tables as objects, lists as arrays, strings,
/// numbers, booleans and null.
/// </summary>
public static class MiniJSONExtensions
{
	public static string toJson(this Hashtable obj)
	{
		StringBuilder json = new StringBuilder();
		Write(json, obj);
		return json.ToString();
	}

	private static void Write(StringBuilder json, object value)
	{
		if (value == null)
		{
			json.Append("null");
		}
		else if (value is IDictionary)
		{
			IDictionary table = (IDictionary)value;
			json.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in table)
			{
				if (!first)
				{
					json.Append(',');
				}
				first = false;
				Write(json, entry.Key.ToString());
				json.Append(':');
				Write(json, entry.Value);
			}
			json.Append('}');
		}
		else if (value is string)
		{
			json.Append('"');
			foreach (char c in (string)value)
			{
				switch (c)
				{
				case '"': json.Append("\\\""); break;
				case '\\': json.Append("\\\\"); break;
				case '\n': json.Append("\\n"); break;
				case '\r': json.Append("\\r"); break;
				case '\t': json.Append("\\t"); break;
				default:
					if (c < ' ')
					{
						json.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						json.Append(c);
					}
					break;
				}
			}
			json.Append('"');
		}
		else if (value is bool)
		{
			json.Append((bool)value ? "true" : "false");
		}
		else if (value is IList)
		{
			json.Append('[');
			IList list = (IList)value;
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					json.Append(',');
				}
				Write(json, list[i]);
			}
			json.Append(']');
		}
		else if (value.GetType().IsPrimitive && !(value is char))
		{
			// Every primitive passes through double with round-trip format and the invariant
			// culture. An int 5 gives 5, a float 0.1f gives 0.10000000149011612, and a long beyond
			// 2^53 loses low digits. char is excluded, so it reaches the ToString branch as a
			// one-letter string.
			json.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		}
		else
		{
			// Enums and decimals are not primitive, so they land here as quoted text.
			Write(json, value.ToString());
		}
	}
}
