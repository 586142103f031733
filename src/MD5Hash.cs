using System;

/// <summary>
/// Builds the checksum the API server expects for an action and its data.
/// </summary>
public class MD5Hash
{
	public static string GetServerCheckSumWithString(string action, string data)
	{
		throw new NotImplementedException();
	}
}
