using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json;

/// <summary>
/// Reads JSON text into Hashtables, ArrayLists, strings, numbers (as double) and booleans.
/// </summary>
public class SuperstarFashionMiniJSON
{
	/// <summary>
	/// Null when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new OrderedHashtable();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				table[property.Name] = ToObject(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ToObject(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	/// <summary>
	/// A Hashtable that gives its keys and values in the order they were first added, as the
	/// callers read an answer's values by position.
	/// </summary>
	private class OrderedHashtable : Hashtable
	{
		private List<object> order = new List<object>();

		public override object this[object key]
		{
			get { return base[key]; }
			set
			{
				if (!ContainsKey(key))
				{
					order.Add(key);
				}
				base[key] = value;
			}
		}

		public override void Add(object key, object value)
		{
			base.Add(key, value);
			order.Add(key);
		}

		public override void Remove(object key)
		{
			base.Remove(key);
			order.Remove(key);
		}

		public override void Clear()
		{
			base.Clear();
			order.Clear();
		}

		public override ICollection Keys
		{
			get { return InOrder().Keys; }
		}

		public override ICollection Values
		{
			get { return InOrder().Values; }
		}

		public override IDictionaryEnumerator GetEnumerator()
		{
			return InOrder().GetEnumerator();
		}

		private OrderedDictionary InOrder()
		{
			OrderedDictionary entries = new OrderedDictionary();
			foreach (object key in order)
			{
				entries.Add(key, base[key]);
			}
			return entries;
		}
	}
}
