// Stand-in for Easy Save 2 (ES2, ES2Settings): only the check whether a save file exists.
using System.IO;

public static class ES2
{
	/// <summary>
	/// Looks for the file at path as given.
	/// </summary>
	public static bool Exists(string path, ES2Settings settings)
	{
		return File.Exists(path);
	}
}

public class ES2Settings
{
}
