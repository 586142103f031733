// The start, doing what Unity does at launch: loads the prefabs into the asset database, opens the first scene
// (Scenes.INITDB), whose one object carries InitDBScene, and plays frames until the game has moved on to the title
// scene. The game's log goes to the console.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Prefabs.Register();
		new GameObject("InitDBScene").AddComponent<InitDBScene>();
		bool started = EngineLoop.RunUntil(() => Application.loadedLevel == (int)Scenes.TITLE, 300);
		Console.WriteLine(started ? "Title scene loaded (level " + Application.loadedLevel + ")" : "The game did not reach the title scene");
		return started ? 0 : 1;
	}
}
