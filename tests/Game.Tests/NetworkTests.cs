/*
 * Drives the game's network layer against the server that GameStart runs. Post starts a request
 * coroutine, steps engine frames until it ends, and decodes the stored response. Logged swaps the
 * console writer so the test can read what the game prints over some frames. The constructor gives
 * each test a fresh data folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The game's requests to stubs/Server, which GameStart started for the test run.
public class NetworkTests
{
	public NetworkTests()
	{
		GameStart.NewDataFolder();
	}

	// Posts as the game does and plays frames until the answer is in.
	static Hashtable Post(string action, string checkSumData, params string[] fields)
	{
		bool done = false;
		// PostToServer is wrapped in Wait so the flag flips only after the request coroutine has
		// fully finished, not at its first yield.
		NetworkManager.SharedManager.StartCoroutine(Wait(NetworkManager.SharedManager.PostToServer(action, checkSumData, fields), () => done = true));
		// At most 300 frames are stepped, so a request that never finishes fails the test here
		// instead of hanging it.
		Assert.True(EngineLoop.RunUntil(() => done, 300));
		string response = NetworkManager.SharedManager.Response;
		// A null Response, as after a refused request, gives null instead of a decode.
		return response == null ? null : (Hashtable)SuperstarFashionMiniJSON.JsonDecode(response);
	}

	static IEnumerator Wait(IEnumerator request, Action done)
	{
		yield return NetworkManager.SharedManager.StartCoroutine(request);
		done();
	}

	// The log of start(), when given, and of the frames until until() holds.
	internal static string Logged(Func<bool> until, Action start = null)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try {
			if (start != null)
				start();
			EngineLoop.RunUntil(until, 300);
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void TheStartLogsTheNetworkAndUploadsThePushTokenInTheDevicesLanguage()
	{
		Environment.SetEnvironmentVariable("MUNERIS_PUSH_REGISTRATION_ID", "push-1");
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "French");
		try {
			string log = Logged(() => File.Exists(GameStart.ServerRecord(Globals.mainPlayer.GameId)), GameStart.Run);
			// The until condition never holds, so this runs the whole 300 frames and gathers the
			// lines printed after the record appeared.
			log += Logged(() => false);
			// One of the three speed words must stand alone on some line; the optional \r allows
			// Windows line endings in the captured log.
			Assert.Matches("(?m)^(Fast|Normal|Slow)\\r?$", log);
			Assert.Contains("Uploaded the Push Token to the Server", log);
			JsonNode device = JsonNode.Parse(File.ReadAllText(GameStart.ServerRecord(Globals.mainPlayer.GameId)))["device"];
			Assert.Equal("push-1", (string)device["pushId"]);
			Assert.Equal("FR", (string)device["lang"]);
		} finally {
			Environment.SetEnvironmentVariable("MUNERIS_PUSH_REGISTRATION_ID", null);
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
		}
	}

	[Fact]
	public void AForcedSaveIsBoundToThisDeviceAndFoundAgainBySocialId()
	{
		GameStart.Run();
		Player player = Globals.mainPlayer;
		GameID gi = new GameID(player.GameId);
		player.Coins = 4321;
		SaveLoadManager.SharedManager.ForceSaveAndSyncPlayerData();
		string log = Logged(() => false);
		Assert.Contains("Uploaded the game save to the Server", log);
		Assert.Equal(4321, Player.LoadMainPlayer().Coins);

		Hashtable serverData = new Hashtable { { "playerInfo", new Hashtable { { "playerName", "Amy" } } } };
		PopupManager.ShowDetectDiffDevicePopup(serverData);
		GameObject.Find("DetectDiffDevicePopup").SendMessage("UpdateGameSaveDeviceId", null);
		Assert.Contains("DifferentDeviceDetected Update game device Successfully!!", Logged(() => false));

		// Each checksumData string joins the same values the fields carry, here the game id, its
		// int form, the network type and the social id; a mismatch is refused, as the checksum
		// test shows.
		Post("UpdatePlayerSocialFeature", gi.ID + gi.toInt() + "google" + "g-7", "gameId", gi.ID, "socialNetworkType", "google", "socialNetworkId", "g-7");
		ArrayList answer = new ArrayList(Post("SearchGameSave", "g-7" + "google", "socialNetworkId", "g-7", "socialNetworkType", "google").Values);
		// The answer's second value is the save that was found; for an unbound social id it is
		// null, as the last assert shows.
		Hashtable save = (Hashtable)answer[1];
		Hashtable playerInfo = (Hashtable)save["playerInfo"];
		Assert.Equal(player.GameId, playerInfo["gameId"]);
		Assert.Equal(4321.0, playerInfo["coins"]);
		Assert.Equal(MunerisManager.SharedManager.GetDeviceId(), GameStart.ServerRecordField(player.GameId, "deviceId"));
		Assert.Null(new ArrayList(Post("SearchGameSave", "g-8" + "google", "socialNetworkId", "g-8", "socialNetworkType", "google").Values)[1]);
	}

	[Fact]
	public void ARequestWithAWrongChecksumIsRefused()
	{
		GameStart.Run();
		GameID gi = new GameID(Globals.mainPlayer.GameId);
		// Where gi.toInt() belongs in the checksum data there is a literal 0, so the server
		// refuses the request and Post returns null.
		Assert.Null(Post("UpdateGameSaveDeviceId", gi.ID + "0" + "device", "gameId", gi.ID, "deviceId", "device"));
		Assert.Equal(NetworkManager.State.Failed, NetworkManager.SharedManager.NetworkState);
	}

	[Fact]
	public void TheNetworkIsOfflineWhenTheServerDoesNotAnswer()
	{
		Assert.NotEqual(NetworkConnection.State.Offline, NetworkConnection.checkNetworkState());
		// RestartServer runs in finally so the shared server is back for the other tests even when
		// the assert fails.
		GameStart.Server.Stop();
		try {
			Assert.Equal(NetworkConnection.State.Offline, NetworkConnection.checkNetworkState());
		} finally {
			GameStart.RestartServer();
		}
	}
}
