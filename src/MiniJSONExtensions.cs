using System;
using System.Collections;

/// <summary>
/// Extension that writes a Hashtable as JSON text.
/// </summary>
public static class MiniJSONExtensions
{
	public static string toJson(this Hashtable obj)
	{
		throw new NotImplementedException();
	}
}
