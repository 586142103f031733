using System;

/// <summary>
/// Saves and loads an object as XML under a name through Easy Save.
/// </summary>
public class ESXMLSerializer
{
	public static void Serialize<T>(string name, T obj)
	{
		throw new NotImplementedException();
	}

	public static T Deserialize<T>(string name)
	{
		throw new NotImplementedException();
	}
}
