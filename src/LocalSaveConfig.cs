using System;

/// <summary>
/// Where local saves go and the Easy Save settings they are written with.
/// </summary>
public class LocalSaveConfig
{
	public static ES2Settings ES2Config {
		get{
			throw new NotImplementedException();
		}
	}

	public static string GetSavePath(string name)
	{
		throw new NotImplementedException();
	}
}
