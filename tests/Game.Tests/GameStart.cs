using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as examples/Host does, with its prefabs and stubs/Server, on a data folder of its
// own, and plays frames until the title scene is loaded. The server runs once for the whole test run.
public static class GameStart
{
	public static readonly string ServerFolder = Path.Combine(Path.GetTempPath(), "game-tests-server-" + Guid.NewGuid().ToString("N"));
	public static GameServer Server { get; private set; }

	static GameStart()
	{
		Server = Program.StartServer(ServerFolder);
	}

	// The server again on the same port, as the settings point there.
	public static void RestartServer()
	{
		Server = GameServer.Start(ServerFolder, Server.Port);
	}

	public static string ServerRecord(string gameId)
	{
		return Path.Combine(ServerFolder, gameId + ".json");
	}

	public static string ServerRecordField(string gameId, string field)
	{
		return (string)JsonNode.Parse(File.ReadAllText(ServerRecord(gameId)))[field];
	}

	public static string NewDataFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		return folder;
	}

	// Plays frames until done() holds, in real time as a device would, for up to 10 seconds.
	public static void Until(Func<bool> done)
	{
		Assert.True(EngineLoop.RunUntil(() => {
			System.Threading.Thread.Sleep(5);
			return done();
		}, 2000));
	}

	public static void Run()
	{
		EngineLoop.Reset();
		Program.Setup();
		Program.OpenFirstScene();
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevel == (int)Scenes.TITLE, 100));
	}
}
