// Stand-in for Unity's Application and SystemLanguage (UnityEngine): level loads, the data folder and the language, chosen by settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static int pendingLevel = -1;

		// Stand-in only: raised after a level has loaded, so that the host can build that level's objects.
		public static event Action<int> LevelLoaded;

		public static int loadedLevel { get; private set; }

		// The load happens at the end of the frame, as in Unity.
		public static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		internal static void LoadPendingLevel()
		{
			if (pendingLevel < 0)
				return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in EngineLoop.SceneObjects())
				if ((object)go.transform.parent == null && !go.dontDestroyOnLoad)
					go.DestroyNow();
			loadedLevel = level;
			if (LevelLoaded != null)
				LevelLoaded(level);
		}

		internal static void ResetLevel()
		{
			pendingLevel = -1;
			loadedLevel = 0;
			LevelLoaded = null;
		}

		// Stand-in only: the links the game opened, in order; no browser is started.
		public static readonly List<string> OpenedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
		}

		// UNITY_PERSISTENT_DATA_PATH, else ./PersistentData; created when missing.
		public static string persistentDataPath
		{
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// UNITY_SYSTEM_LANGUAGE as a SystemLanguage name, else English.
		public static SystemLanguage systemLanguage
		{
			get {
				SystemLanguage language;
				string name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
				if (name != null && Enum.TryParse(name, true, out language))
					return language;
				return SystemLanguage.English;
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans,
		Arabic,
		Basque,
		Belarusian,
		Bulgarian,
		Catalan,
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Estonian,
		Faroese,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Hungarian,
		Icelandic,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Lithuanian,
		Norwegian,
		Polish,
		Portuguese,
		Romanian,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}
}
