using UnityEngine;
using System.IO;

/// <summary>
/// Where local saves go, one file per name in the data folder, and the Easy Save settings they are
/// looked up with.
/// </summary>
public class LocalSaveConfig
{
	private static ES2Settings es2Config = new ES2Settings();

	public static ES2Settings ES2Config {
		get{
			return es2Config;
		}
	}

	public static string GetSavePath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".xml");
	}
}
