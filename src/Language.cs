using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Looks up the text shown to the player for a key, in the Language text resource of key=text
/// lines, read once.
/// </summary>
public class Language
{
	private static Dictionary<string, string> texts;

	/// <summary>
	/// A key the resource does not hold gives the key itself.
	/// </summary>
	public static string Get(string key)
	{
		if(texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Language") as TextAsset;
			if(asset != null)
			{
				foreach(string line in asset.text.Split('\n'))
				{
					int equals = line.IndexOf('=');
					if(equals > 0)
					{
						texts[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).TrimEnd('\r');
					}
				}
			}
		}

		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
