// The start, doing what Unity does at launch: loads the prefabs into the asset database and the Java classes that
// the game's Android bridges reach, opens the first scene (Scenes.INITDB), whose one object carries InitDBScene, and
// plays frames until the game has moved on to the title scene. The game's log goes to the console.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Setup();
		new GameObject("InitDBScene").AddComponent<InitDBScene>();
		bool started = EngineLoop.RunUntil(() => Application.loadedLevel == (int)Scenes.TITLE, 300);
		Console.WriteLine(started ? "Title scene loaded (level " + Application.loadedLevel + ")" : "The game did not reach the title scene");
		return started ? 0 : 1;
	}

	// What the engine and the device hold before the first scene opens; the tests use it too.
	public static void Setup()
	{
		Prefabs.Register();
		AndroidJavaClass.Register("muneris.android.pushnotification.PushNotification", typeof(Muneris.PushNotification.PushNotificationJavaClass));
	}
}
