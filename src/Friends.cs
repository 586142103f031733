/*
 * Holds the other players known locally in one static list, filled either from server hashtables
 * through AddFriend or from the SQLite Players, PlayersToItems, PlayerMeta and PlayersToSocials
 * tables through Load. AddFriend keeps at most one entry per playerId and saves the whole list
 * after every addition. Load excludes the main player's gameId, so Globals.mainPlayer must be set
 * before it runs. Save turns each friend into eight UPDATE and eight INSERT statements across the
 * four tables and lets DatabaseManager pick between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Friends
{
	/// <summary>
	/// Written by AddFriend and Load and read by GetFriend and Save; Load replaces its contents
	/// entirely.
	/// </summary>
	public static List<Player> friends;

	static Friends()
	{
		Friends.friends = new List<Player>();
	}

	public Friends()
	{
	}

	/// <summary>
	/// Removing any entry with the same playerId first makes a re-add replace the old one; Save
	/// then rewrites every friend, not only this one.
	/// </summary>
	public static void AddFriend(Player fd)
	{
		Friends.friends.RemoveAll((Player dup) => dup.playerId.Equals(fd.playerId));
		Friends.friends.Add(fd);
		Friends.Save();
	}

	/// <summary>
	/// playerId and gameId are required, since ToString on a missing key throws; every other key
	/// falls back to a default.
	/// </summary>
	public static void AddFriend(Hashtable fh)
	{
		int boyfriendId;
		int skillTitle;
		int intValue;
		int playerId = int.Parse(fh["playerId"].ToString());
		string gameId = fh["gameId"].ToString();
		// A missing name becomes "N" followed by the gameId, so gameId 42 gives "N42".
		string playerName = (fh["playerName"] == null ? "N" + fh["gameId"].ToString() : fh["playerName"].ToString());
		if (fh["boyfriendId"] == null)
		{
			boyfriendId = -1;
		}
		else
		{
			boyfriendId = int.Parse(fh["boyfriendId"].ToString());
		}
		string purchasedItems = (fh["purchasedItems"] == null ? Globals.DEFAULT_purchasedItems : fh["purchasedItems"].ToString());
		string wearingItems = (fh["wearingItems"] == null ? Globals.DEFAULT_wearingItems : fh["wearingItems"].ToString());
		// Without skills the player gets the array {1, 0, 0, 0, 0}.
		Skill skill = (fh["skills"] == null ? new Skill(new int[] { 1, 0, 0, 0, 0 }) : new Skill(fh["skills"].ToString()));
		if (fh["skillTitle"] == null)
		{
			skillTitle = 0;
		}
		else
		{
			skillTitle = int.Parse(fh["skillTitle"].ToString());
		}
		// The profile picture URL is passed as a single space, not read from the hashtable.
		Player player = new Player(playerId, gameId, playerName, boyfriendId, purchasedItems, wearingItems, " ", skill, skillTitle);
		if (fh.ContainsKey("playerMeta"))
		{
			Hashtable playerMeta = (Hashtable)fh["playerMeta"];
			if (playerMeta != null)
			{
				// Entries are looked up by the string keys "0" up to Count - 1, so the meta table
				// must be keyed by consecutive indices from zero.
				for (int index = 0; index < playerMeta.Count; index++)
				{
					Hashtable meta = (Hashtable)playerMeta[index.ToString()];
					string metaKey = (string)meta["metaKey"];
					if (metaKey != null && !metaKey.Equals(string.Empty))
					{
						if (metaKey.Equals("rougeAlpha"))
						{
							if (meta["intValue"] == null)
							{
								intValue = Globals.DEFAULT_rougeAlpha;
							}
							else
							{
								// intValue is cast to string before parsing, so the server must
								// send it as text.
								intValue = int.Parse((string)meta["intValue"]);
							}
							player.RougeAlpha = intValue;
						}
						else if (metaKey.Equals("eyeShadowAlpha"))
						{
							if (meta["intValue"] == null)
							{
								intValue = Globals.DEFAULT_eyeShadowAlpha;
							}
							else
							{
								intValue = int.Parse((string)meta["intValue"]);
							}
							player.EyeShadowAlpha = intValue;
						}
						else if (metaKey.Equals("dlcVersion"))
						{
							if (meta["intValue"] == null)
							{
								intValue = Globals.DEFAULT_dlcVersion;
							}
							else
							{
								intValue = int.Parse((string)meta["intValue"]);
							}
							player.PlayerDLCVersion = intValue;
						}
					}
				}
			}
		}
		if (fh.ContainsKey("playerSocial"))
		{
			Hashtable playerSocial = (Hashtable)fh["playerSocial"];
			if (playerSocial != null)
			{
				for (int index = 0; index < playerSocial.Count; index++)
				{
					Hashtable social = (Hashtable)playerSocial[index.ToString()];
					string socialId = (string)social["socialNetworkId"];
					string socialType = (string)social["socialNetworkType"];
					// Server types are lower-case; any other type is ignored, and a null type
					// throws.
					if (socialType.Equals("facebook"))
					{
						player.facebookElement.socialId = socialId;
					}
					else if (socialType.Equals("google"))
					{
						player.googlePlusElement.socialId = socialId;
					}
					else if (socialType.Equals("twitter"))
					{
						player.twitterElement.socialId = socialId;
					}
				}
			}
		}
		// Deduplication and saving happen in the Player overload.
		Friends.AddFriend(player);
	}

	/// <summary>
	/// Matches on GameId, not playerId; returns the first match or null.
	/// </summary>
	public static Player GetFriend(string gId)
	{
		foreach (Player friend in Friends.friends)
		{
			if (!friend.GameId.Equals(gId))
			{
				continue;
			}
			return friend;
		}
		return null;
	}

	/// <summary>
	/// Runs in two passes: first the Players rows, then per friend the items, meta and social rows,
	/// each query released before the next one opens.
	/// </summary>
	public static void Load()
	{
		Friends.friends.Clear();
		// Single quotes in the main player's gameId are doubled so the literal stays intact.
		SQLiteQuery query = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(new object[] { "SELECT * FROM ", "Players", " WHERE ", "gameId", " != '", Friends.SqlText(Globals.mainPlayer.GameId), "'" }));
		while (query.Step())
		{
			Log.Debug("loading a fd");
			// Item strings start empty here and are filled by the second pass.
			Friends.friends.Add(new Player(query.GetInteger("playerId"), query.GetString("gameId"), query.GetString("playerName"), query.GetInteger("boyfriendId"), string.Empty, string.Empty, query.GetString("profilePicURL"), new Skill(query.GetString("skills")), query.GetInteger("titleSkill")));
		}
		query.Release();
		foreach (Player friend in Friends.friends)
		{
			// If no PlayersToItems row exists, the friend keeps these empty lists.
			friend.owningItems.Clear();
			friend.wearingItems.Clear();
			query = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(new object[] { "SELECT * FROM ", "PlayersToItems", " WHERE ", "playerId", " = ", friend.playerId }));
			while (query.Step())
			{
				// Each row replaces both lists, so with several rows the last one wins.
				friend.owningItems = Items.stringToItemList(query.GetString("purchasedItems"));
				friend.wearingItems = Items.stringToItemList(query.GetString("wearingItems"));
			}
			query.Release();
			query = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(new object[] { "SELECT * FROM ", "PlayerMeta", " WHERE ", "playerId", " = ", friend.playerId }));
			while (query.Step())
			{
				if (query.GetString("metaKey").Equals("rougeAlpha"))
				{
					friend.RougeAlpha = query.GetInteger("intValue");
				}
				if (query.GetString("metaKey").Equals("eyeShadowAlpha"))
				{
					friend.EyeShadowAlpha = query.GetInteger("intValue");
				}
				else if (query.GetString("metaKey").Equals("playerDLCVersion"))
				{
					friend.PlayerDLCVersion = query.GetInteger("intValue");
				}
			}
			query.Release();
			// Stored social types are upper-case, unlike the lower-case names AddFriend reads from
			// the server.
			query = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(new string[] { "SELECT * FROM ", "PlayersToSocials", " WHERE ", "playerId", " = ", friend.playerId.ToString() }));
			while (query.Step())
			{
				if (query.GetString("socialType").Equals("FACEBOOK"))
				{
					friend.facebookElement.socialId = query.GetString("socialId");
					friend.facebookElement.appearName = query.GetString("appearName");
				}
				if (query.GetString("socialType").Equals("GOOGLEPLUS"))
				{
					friend.googlePlusElement.socialId = query.GetString("socialId");
					friend.googlePlusElement.appearName = query.GetString("appearName");
				}
				if (query.GetString("socialType").Equals("TWITTER"))
				{
					friend.twitterElement.socialId = query.GetString("socialId");
					friend.twitterElement.appearName = query.GetString("appearName");
					// Only the Twitter entry carries a login name and password.
					friend.twitterElement.loginName = query.GetString("loginName");
					friend.twitterElement.loginPassword = query.GetString("loginPassword");
				}
			}
			query.Release();
		}
	}

	/// <summary>
	/// Does nothing until the database manager is initialized; otherwise every friend is written,
	/// whether or not it changed.
	/// </summary>
	public static void Save()
	{
		if (!DatabaseManager.SharedManager.IsInitialized)
		{
			return;
		}
		foreach (Player friend in Friends.friends)
		{
			List<string> updates = new List<string>();
			updates.Add(string.Concat(new object[] { "UPDATE ", "Players", " SET  ", "gameId", " = '", Friends.SqlText(friend.GameId), "', ", "playerName", " = '", Friends.SqlText(friend.Name), "', ", "boyfriendId", " = '", friend.CurrentBoyfriendId, "', ", "profilePicURL", " = '", Friends.SqlText(friend.ProfilePicURL), "', skills = '", Skill.GetSkillAsString(friend.getSkill()), "', titleSkill = '", friend.TitleSkill, "' WHERE ", "playerId", " = ", friend.playerId }));
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayersToItems", " SET  ", "purchasedItems", " = '", Items.itemListToString(friend.owningItems), "', ", "wearingItems", " = '", Items.itemListToString(friend.wearingItems), "' WHERE ", "playerId", " = ", friend.playerId }));
			// PlayerMeta rows are identified by playerId together with metaKey, giving each friend
			// three meta rows.
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", friend.RougeAlpha, " WHERE ", "playerId", " = ", friend.playerId, " AND ", "metaKey", " = 'rougeAlpha'" }));
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", friend.EyeShadowAlpha, " WHERE ", "playerId", " = ", friend.playerId, " AND ", "metaKey", " = 'eyeShadowAlpha'" }));
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", friend.PlayerDLCVersion, " WHERE ", "playerId", " = ", friend.playerId, " AND ", "metaKey", " = 'playerDLCVersion'" }));
			// Each social network has its own PlayersToSocials row per friend, selected by
			// socialType.
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(friend.facebookElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(friend.facebookElement.appearName), "' WHERE ", "playerId", " = ", friend.playerId, " AND ", "socialType", " = 'FACEBOOK' " }));
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(friend.googlePlusElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(friend.googlePlusElement.appearName), "' WHERE ", "playerId", " = ", friend.playerId, " AND ", "socialType", " = 'GOOGLEPLUS' " }));
			updates.Add(string.Concat(new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(friend.twitterElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(friend.twitterElement.appearName), "' ,", "loginName", " = '", Friends.SqlText(friend.twitterElement.loginName), "' ,", "loginPassword", " = '", Friends.SqlText(friend.twitterElement.loginPassword), "' WHERE ", "playerId", " = ", friend.playerId, " AND ", "socialType", " = 'TWITTER' " }));
			List<string> inserts = new List<string>();
			// Inserts mirror the updates table by table, so a new friend receives one Players row,
			// one items row, three meta rows and three social rows.
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "Players", " ", "(", "playerId", ", ", "gameId", ", ", "playerName", ", ", "boyfriendId", ", ", "profilePicURL", ", ", "skills", ", ", "titleSkill", ") VALUES ( ", friend.playerId, ",'", Friends.SqlText(friend.GameId), "','", Friends.SqlText(friend.Name), "',", friend.CurrentBoyfriendId, ",'", Friends.SqlText(friend.ProfilePicURL), "','", Skill.GetSkillAsString(friend.getSkill()), "',", friend.TitleSkill, ")" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayersToItems", " ", "(", "playerId", ", ", "purchasedItems", ", ", "wearingItems", ") VALUES ( ", friend.playerId, ",'", Items.itemListToString(friend.owningItems), "','", Items.itemListToString(friend.wearingItems), "')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", friend.playerId, ",'", friend.RougeAlpha, "','','rougeAlpha')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", friend.playerId, ",'", friend.EyeShadowAlpha, "','','eyeShadowAlpha')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", friend.playerId, ",'", friend.PlayerDLCVersion, "','','playerDLCVersion')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ") VALUES ( ", friend.playerId, ",'FACEBOOK','", Friends.SqlText(friend.facebookElement.socialId), "','", Friends.SqlText(friend.facebookElement.appearName), "')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ") VALUES ( ", friend.playerId, ",'GOOGLEPLUS','", Friends.SqlText(friend.googlePlusElement.socialId), "','", Friends.SqlText(friend.googlePlusElement.appearName), "')" }));
			inserts.Add(string.Concat(new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ", ", "loginName", ", ", "loginPassword", ") VALUES ( ", friend.playerId, ",'TWITTER','", Friends.SqlText(friend.twitterElement.socialId), "','", Friends.SqlText(friend.twitterElement.appearName), "','", Friends.SqlText(friend.twitterElement.loginName), "','", Friends.SqlText(friend.twitterElement.loginPassword), "')" }));
			// The existence check matches on gameId; the statements themselves match on playerId.
			DatabaseManager.SharedManager.UpdateOrInsert(string.Concat("SELECT * FROM ", "Players", " WHERE ", "gameId", " = '", Friends.SqlText(friend.GameId), "'"), updates, inserts);
		}
	}

	/// <summary>
	/// Doubles single quotes, so "it's" becomes "it''s"; null stays null and is then written as an
	/// empty literal by string.Concat.
	/// </summary>
	private static string SqlText(string value)
	{
		return (value == null ? null : value.Replace("'", "''"));
	}
}
