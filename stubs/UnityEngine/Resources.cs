// Stand-in for Unity's Resources (UnityEngine): assets the host registered, else text, images and sounds from the folder UNITY_RESOURCES_PATH names,
// by default the Resources folder that the game's build copies beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Stand-in only: the host's asset database. A GameObject registered here becomes a prefab, out of the scene.
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
				MarkAsset(go);
			assets[path] = asset;
		}

		// An asset's components count as never awoken, as in Unity, so they get no OnDestroy either.
		static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Component c in go.components)
				c.awoken = false;
			for (int i = 0; i < go.transform.childCount; i++)
				MarkAsset(go.transform.GetChild(i).gameObject);
		}

		internal static void Clear()
		{
			foreach (Object asset in assets.Values)
				if (asset is GameObject)
					((GameObject)asset).DestroyNow();
			assets.Clear();
		}

		internal static Object Registered(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path)
		{
			Object asset = Registered(path);
			if (asset != null)
				return asset;
			string folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
			if (string.IsNullOrEmpty(folder))
				folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Path.Combine(folder, path);
			foreach (string ext in new string[] { ".txt", ".bytes", ".json", ".xml" })
				if (File.Exists(file + ext))
					return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			foreach (string ext in new string[] { ".png", ".jpg" })
				if (File.Exists(file + ext)) {
					Texture2D texture = new Texture2D(2, 2);
					texture.LoadImage(File.ReadAllBytes(file + ext));
					texture.name = Path.GetFileName(path);
					return texture;
				}
			foreach (string ext in new string[] { ".wav", ".ogg" })
				if (File.Exists(file + ext))
					return new AudioClip { name = Path.GetFileName(path) };
			return null;
		}

		// Nothing is held that could be unloaded.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
