// Stand-in for the game's API server (Globals.serverAPIURL + "X.php"): checks each request's checkSum and answers from records kept one JSON file per game id.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	const string CheckSumKey = "game-server-key";
	const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

	// Relaxed escaping so a save comes back as it was sent, not with its non-ASCII text as \u escapes.
	static readonly JsonSerializerOptions fileJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
	static readonly JsonSerializerOptions replyJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	Reply UpdatePlayerDevice(Request request)
	{
		string gameId = request.Field("gameId");
		string type = request.Field("deviceType"), pushId = request.Field("devicePushId"), lang = request.Field("deviceLang");
		if (!Signed(request, "UpdatePlayerDevice", gameId, type + pushId + lang))
			return new Reply(403);
		lock (records) {
			JsonObject record = LoadRecord(gameId);
			record["device"] = new JsonObject { ["type"] = type, ["pushId"] = pushId, ["lang"] = lang };
			SaveRecord(gameId, record);
		}
		return Answer(true);
	}

	Reply UpdateGameSave(Request request)
	{
		string gameId = request.Field("gameId"), deviceId = request.Field("deviceId"), gameSave = request.Field("gameSave");
		if (!Signed(request, "UpdateGameSave", gameId, deviceId + gameSave))
			return new Reply(403);
		JsonNode save = JsonNode.Parse(gameSave);
		lock (records) {
			JsonObject record = LoadRecord(gameId);
			record["save"] = save;
			record["deviceId"] = deviceId;
			SaveRecord(gameId, record);
		}
		return Answer(true);
	}

	Reply UpdateGameSaveDeviceId(Request request)
	{
		string gameId = request.Field("gameId"), deviceId = request.Field("deviceId");
		if (!Signed(request, "UpdateGameSaveDeviceId", gameId, deviceId))
			return new Reply(403);
		lock (records) {
			JsonObject record = LoadRecord(gameId);
			if (record["save"] == null)
				return Answer(false);
			record["deviceId"] = deviceId;
			SaveRecord(gameId, record);
		}
		return Answer(true);
	}

	Reply UpdatePlayerSocialFeature(Request request)
	{
		string gameId = request.Field("gameId"), type = request.Field("socialNetworkType"), id = request.Field("socialNetworkId");
		if (!Signed(request, "UpdatePlayerSocialFeature", gameId, type + id))
			return new Reply(403);
		lock (records) {
			// A social id belongs to one game id: take it from any other record first.
			string owner = FindOwner(type, id);
			if (owner != null && owner != RecordKey(gameId)) {
				JsonObject old = LoadRecord(owner);
				old["social"].AsObject().Remove(type);
				SaveRecord(owner, old);
			}
			JsonObject record = LoadRecord(gameId);
			if (record["social"] == null)
				record["social"] = new JsonObject();
			record["social"][type] = id;
			SaveRecord(gameId, record);
		}
		return Answer(true);
	}

	Reply SearchGameSave(Request request)
	{
		string id = request.Field("socialNetworkId"), type = request.Field("socialNetworkType");
		if (request.Field("checkSum") != CheckSum("SearchGameSave", id + type))
			return new Reply(403);
		JsonNode save = null;
		lock (records) {
			string owner = FindOwner(type, id);
			if (owner != null)
				save = LoadRecord(owner)["save"];
		}
		JsonObject answer = new JsonObject { ["0"] = new JsonObject { ["response"] = true }, ["1"] = save?.DeepClone() };
		return new Reply(answer.ToJsonString(replyJson));
	}

	static Reply Answer(bool response)
	{
		return new Reply("{\"0\":{\"response\":" + (response ? "true" : "false") + "}}");
	}

	// Checks checkSum over gameId + playerNumber(gameId) + rest; a game id that is not base 36 never matches.
	static bool Signed(Request request, string action, string gameId, string rest)
	{
		long number = PlayerNumber(gameId);
		if (number < 0)
			return false;
		return request.Field("checkSum") == CheckSum(action, gameId + number.ToString(CultureInfo.InvariantCulture) + rest);
	}

	static string CheckSum(string action, string data)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(action + data + CheckSumKey)));
	}

	// The player number a game id stands for (base 36, 0-9 then A-Z, any case); -1 if it is not one.
	static long PlayerNumber(string gameId)
	{
		if (gameId.Length == 0)
			return -1;
		long number = 0;
		foreach (char c in gameId.ToUpperInvariant()) {
			int digit = Digits.IndexOf(c);
			if (digit < 0)
				return -1;
			number = number * 36 + digit;
		}
		return number;
	}

	// Records (callers hold the lock): <folder>/<GAMEID>.json with "device", "deviceId", "save" and "social" (type -> id).
	static string RecordKey(string gameId)
	{
		return gameId.ToUpperInvariant();
	}

	string RecordPath(string gameId)
	{
		return Path.Combine(folder, RecordKey(gameId) + ".json");
	}

	JsonObject LoadRecord(string gameId)
	{
		string path = RecordPath(gameId);
		return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
	}

	void SaveRecord(string gameId, JsonObject record)
	{
		// Written beside and moved in, so a reader never sees a half-written record.
		string path = RecordPath(gameId);
		File.WriteAllText(path + ".part", record.ToJsonString(fileJson));
		File.Move(path + ".part", path, true);
	}

	// The game id whose record binds this social id of this type, or null.
	string FindOwner(string type, string id)
	{
		foreach (string path in Directory.GetFiles(folder, "*.json")) {
			JsonNode social = JsonNode.Parse(File.ReadAllText(path))["social"];
			if (social != null && social[type] != null && social[type].GetValue<string>() == id)
				return Path.GetFileNameWithoutExtension(path);
		}
		return null;
	}
}
