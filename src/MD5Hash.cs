using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Builds the checksum the API server expects for an action and its data: the lower-case hex MD5
/// of the action, the data and the key the server shares.
/// </summary>
public class MD5Hash
{
	private const string SERVER_KEY = "game-server-key";

	public static string GetServerCheckSumWithString(string action, string data)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(action + data + SERVER_KEY));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}
