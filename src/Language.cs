using System;

/// <summary>
/// Looks up the text shown to the player for a key.
/// </summary>
public class Language
{
	public static string Get(string key)
	{
		throw new NotImplementedException();
	}
}
