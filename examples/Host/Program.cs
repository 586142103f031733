// The start, doing what Unity does at launch: starts stubs/Server and points the game's server host names at it,
// loads the prefabs into the asset database and the Java classes that the game's Android bridges reach, opens the
// first scene (Scenes.INITDB), whose one object carries InitDBScene and NetworkConnection, and plays frames until
// the game has moved on to the title scene. The game's log goes to the console.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		GameServer server = StartServer(Path.Combine(Directory.GetCurrentDirectory(), "ServerData"));
		Setup();
		OpenFirstScene();
		bool started = EngineLoop.RunUntil(() => Application.loadedLevel == (int)Scenes.TITLE, 300);
		// A few seconds more for what the start sends to the server.
		EngineLoop.Run(90);
		server.Stop();
		Console.WriteLine(started ? "Title scene loaded (level " + Application.loadedLevel + ")" : "The game did not reach the title scene");
		return started ? 0 : 1;
	}

	// stubs/Server on a free port of this machine, keeping its data in folder. The game's API host, the event
	// system's https hosts and the profile picture hosts go there over plain HTTP (UNITY_HOST_MAP), and so does every
	// System.Net request of this process (HTTP_PROXY, read at its first request).
	public static GameServer StartServer(string folder)
	{
		GameServer server = GameServer.Start(folder);
		string local = "=http://" + server.Address;
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", new Uri(Globals.serverAPIURL).Host + local + ";eventsys-api.example" + local + ";tycoon-api.example" + local
			+ ";plus.google.com" + local + ";graph.facebook.com" + local);
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://" + server.Address);
		return server;
	}

	// The first scene's one object, with its scripts: the scene's own and the network check that logs the state of
	// the connection; the tests use it too.
	public static void OpenFirstScene()
	{
		GameObject scene = new GameObject("InitDBScene");
		scene.AddComponent<InitDBScene>();
		scene.AddComponent<NetworkConnection>();
	}

	// What the engine and the device hold before the first scene opens; the tests use it too.
	public static void Setup()
	{
		Prefabs.Register();
		AndroidJavaClass.Register("muneris.android.pushnotification.PushNotification", typeof(Muneris.PushNotification.PushNotificationJavaClass));
		AndroidJavaClass.Register(GooglePlusManager.GooglePlusBridgeClass, typeof(GooglePlusBridge));
		AndroidJavaClass.Register(UtilsHelper.UtilsBridgeClass, typeof(UtilsBridge));
	}
}
