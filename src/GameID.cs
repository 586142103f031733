using System;

/// <summary>
/// A player's game id as the server knows it, with its integer form used in checksums.
/// </summary>
public class GameID
{
	public string ID;

	public GameID(string gameId)
	{
		this.ID = gameId;
	}

	public int toInt()
	{
		throw new NotImplementedException();
	}
}
