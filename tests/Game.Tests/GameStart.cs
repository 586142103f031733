using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as examples/Host does, with its prefabs, on a data folder of its own, and plays
// frames until the title scene is loaded.
public static class GameStart
{
	public static string NewDataFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		return folder;
	}

	public static void Run()
	{
		EngineLoop.Reset();
		Program.Setup();
		new GameObject("InitDBScene").AddComponent<InitDBScene>();
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevel == (int)Scenes.TITLE, 100));
	}
}
