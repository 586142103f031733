// Stand-in only (no such class in the Muneris SDK): the settings file that MUNERIS_SETTINGS names, read anew at each
// use, in place of what the SDK would get from its servers: {"cargo": {...}, "takeovers": {"<event>": <available count>},
// "packages": [{"packageId": "...", "price": 0.99, "localPrice": "US$0.99"}]}. With no file there is no cargo, no
// takeover and no package. It also hands calls to the callbacks that Muneris.AddCallback kept.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Muneris
{
	internal static class Settings
	{
		internal static JsonObject Read()
		{
			string file = Environment.GetEnvironmentVariable("MUNERIS_SETTINGS");
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return null;
			return JsonNode.Parse(File.ReadAllText(file)).AsObject();
		}

		internal static JsonNode Section(string name)
		{
			JsonObject settings = Read();
			return settings == null ? null : settings[name];
		}

		// Objects as Hashtables, arrays as ArrayLists, whole numbers as long, other numbers as double.
		internal static object ToValue(JsonNode node)
		{
			if (node == null)
				return null;
			if (node is JsonObject) {
				Hashtable table = new Hashtable();
				foreach (var pair in node.AsObject())
					table[pair.Key] = ToValue(pair.Value);
				return table;
			}
			if (node is JsonArray) {
				ArrayList list = new ArrayList();
				foreach (JsonNode item in node.AsArray())
					list.Add(ToValue(item));
				return list;
			}
			JsonElement value = node.GetValue<JsonElement>();
			switch (value.ValueKind) {
			case JsonValueKind.Number:
				long whole;
				return value.TryGetInt64(out whole) ? (object)whole : value.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return value.GetString();
			}
		}

		internal static void Call<T>(Action<T> call)
		{
			foreach (object callback in Muneris.callbacks.ToArray())
				if (callback is T)
					call((T)callback);
		}
	}
}
