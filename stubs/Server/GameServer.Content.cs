// Stand-in for the game's content download server, on the API host: GetDLCList.php lists the contents of the folder that
// GAME_SERVER_CONTENT names (one dlc_<id>.json config each, with its dlcLevel), GetDLC.php answers one config, and
// GET .../dlc/packages/<file> serves that folder's packages/<file>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
	// null when the request is none of the content server's.
	Reply RespondContent(Request request)
	{
		if (request.Method == "POST" && request.Endpoint == "GetDLCList.php")
			return ListContents(request);
		if (request.Method == "POST" && request.Endpoint == "GetDLC.php")
			return Content(request);
		if (request.Method == "GET" && request.Path.Contains("/dlc/packages/")) {
			string file = Path.Combine(ContentFolder(), "packages", Path.GetFileName(request.Path));
			return File.Exists(file) ? new Reply(200) { ContentType = "application/octet-stream", Body = File.ReadAllBytes(file) } : new Reply(404);
		}
		return null;
	}

	// Every content, oldest first; the game picks what it lacks.
	Reply ListContents(Request request)
	{
		string dlcVersion = request.Field("dlcVersion");
		if (request.Field("checkSum") != CheckSum("GetDLCList", dlcVersion))
			return new Reply(403);
		List<JsonNode> configs = new List<JsonNode>();
		foreach (string file in ContentFiles())
			configs.Add(JsonNode.Parse(File.ReadAllText(file)));
		configs.Sort((a, b) => ((int)a["dlcId"]).CompareTo((int)b["dlcId"]));
		JsonArray list = new JsonArray();
		foreach (JsonNode config in configs)
			list.Add(new JsonObject { ["dlcId"] = (int)config["dlcId"], ["dlcVersion"] = (string)config["dlcVersion"], ["dlcLevel"] = (int)config["dlcLevel"], ["isAppUpdate"] = (int)config["isAppUpdate"] });
		JsonObject answer = new JsonObject { ["0"] = new JsonObject { ["response"] = true }, ["1"] = list };
		return new Reply(answer.ToJsonString(replyJson));
	}

	Reply Content(Request request)
	{
		string dlcId = request.Field("dlcId");
		if (request.Field("checkSum") != CheckSum("GetDLC", dlcId))
			return new Reply(403);
		string file = Path.Combine(ContentFolder(), "dlc_" + dlcId + ".json");
		if (!File.Exists(file))
			return Answer(false);
		JsonObject answer = new JsonObject { ["0"] = new JsonObject { ["response"] = true }, ["1"] = JsonNode.Parse(File.ReadAllText(file)) };
		return new Reply(answer.ToJsonString(replyJson));
	}

	static string ContentFolder()
	{
		return Environment.GetEnvironmentVariable("GAME_SERVER_CONTENT") ?? string.Empty;
	}

	static string[] ContentFiles()
	{
		string folder = ContentFolder();
		return Directory.Exists(folder) ? Directory.GetFiles(folder, "dlc_*.json") : new string[0];
	}
}
