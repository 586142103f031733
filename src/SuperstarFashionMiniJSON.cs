using System;

/// <summary>
/// Reads JSON text into Hashtables, ArrayLists, strings, numbers and booleans.
/// </summary>
public class SuperstarFashionMiniJSON
{
	public static object JsonDecode(string json)
	{
		throw new NotImplementedException();
	}
}
