using System;

/// <summary>
/// A player's game id as the server knows it: the player number written in base 36 (0-9, A-Z),
/// whose integer form is used in checksums.
/// </summary>
public class GameID
{
	private const string DIGITS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

	public string ID;

	public GameID(string gameId)
	{
		this.ID = gameId;
	}

	public GameID(int playerNumber)
	{
		this.ID = string.Empty;
		do
		{
			this.ID = DIGITS[playerNumber % 36] + this.ID;
			playerNumber /= 36;
		}
		while (playerNumber > 0);
	}

	public int toInt()
	{
		int number = 0;
		foreach (char c in this.ID.ToUpperInvariant())
		{
			number = number * 36 + DIGITS.IndexOf(c);
		}
		return number;
	}
}
