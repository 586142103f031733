using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This is the in-memory friends list, persisted to the Players table and its related tables.
/// </summary>
public class Friends
{
	public static List<Player> friends;

	static Friends()
	{
		Friends.friends = new List<Player>();
	}

	public Friends()
	{
	}

	public static void AddFriend(Player fd)
	{
		// Removing any entry with the same playerId first keeps one entry per player. The new data
		// replaces the old.
		Friends.friends.RemoveAll((Player dup) => dup.playerId.Equals(fd.playerId));
		Friends.friends.Add(fd);
		// Every add rewrites all friends to the database, not only the new one.
		Friends.Save();
	}

	public static void AddFriend(Hashtable fh)
	{
		int num;
		int num1;
		int num2;
		int num3 = int.Parse(fh["playerId"].ToString());
		string str = fh["gameId"].ToString();
		// A missing playerName falls back to "N" followed by the gameId.
		string str1 = (fh["playerName"] == null ? string.Concat("N", fh["gameId"].ToString()) : fh["playerName"].ToString());
		if (fh["boyfriendId"] == null)
		{
			num = -1;
		}
		else
		{
			num = int.Parse(fh["boyfriendId"].ToString());
		}
		int num4 = num;
		string strA = (fh["purchasedItems"] == null ? Globals.DEFAULT_purchasedItems : fh["purchasedItems"].ToString());
		string strB = (fh["wearingItems"] == null ? Globals.DEFAULT_wearingItems : fh["wearingItems"].ToString());
		// When skills are absent, this default array is used.
		Skill skill = (fh["skills"] == null ? new Skill(new int[] { 1, 0, 0, 0, 0 }) : new Skill(fh["skills"].ToString()));
		if (fh["skillTitle"] == null)
		{
			num1 = 0;
		}
		else
		{
			num1 = int.Parse(fh["skillTitle"].ToString());
		}
		// " " fills the profile picture URL, which server data does not supply here.
		Player player = new Player(num3, str, str1, num4, strA, strB, " ", skill, num1);
		if (fh.ContainsKey("playerMeta"))
		{
			Hashtable item = (Hashtable)fh["playerMeta"];
			if (item != null)
			{
				int count = 0;
				while (count < item.Count)
				{
					// Server collections arrive as hashtables keyed "0", "1", and so on. Count
					// bounds the loop, so keys are expected to be contiguous from "0".
					Hashtable item1 = (Hashtable)item[string.Concat(string.Empty, count)];
					string str2 = (string)item1["metaKey"];
					if (str2 != null && !str2.Equals(string.Empty))
					{
						if (str2.Equals("rougeAlpha"))
						{
							if (item1["intValue"] == null)
							{
								num2 = Globals.DEFAULT_rougeAlpha;
							}
							else
							{
								// intValue must be a string here. The cast and int.Parse throw for
								// other values.
								num2 = int.Parse((string)item1["intValue"]);
							}
							player.RougeAlpha = num2;
						}
						else if (str2.Equals("eyeShadowAlpha"))
						{
							if (item1["intValue"] == null)
							{
								num2 = Globals.DEFAULT_eyeShadowAlpha;
							}
							else
							{
								num2 = int.Parse((string)item1["intValue"]);
							}
							player.EyeShadowAlpha = num2;
						}
						else if (str2.Equals("dlcVersion"))
						{
							if (item1["intValue"] == null)
							{
								num2 = Globals.DEFAULT_dlcVersion;
							}
							else
							{
								num2 = int.Parse((string)item1["intValue"]);
							}
							player.PlayerDLCVersion = num2;
						}
					}
					count++;
				}
			}
		}
		if (fh.ContainsKey("playerSocial"))
		{
			Hashtable item2 = (Hashtable)fh["playerSocial"];
			if (item2 != null)
			{
				int count1 = 0;
				while (count1 < item2.Count)
				{
					Hashtable item3 = (Hashtable)item2[string.Concat(string.Empty, count1)];
					string item4 = (string)item3["socialNetworkId"];
					string str3 = (string)item3["socialNetworkType"];
					// Social types from the server are matched in lower case. Unknown types are
					// ignored.
					if (str3.Equals("facebook"))
					{
						player.facebookElement.socialId = item4;
					}
					else if (str3.Equals("google"))
					{
						player.googlePlusElement.socialId = item4;
					}
					else if (str3.Equals("twitter"))
					{
						player.twitterElement.socialId = item4;
					}
					count1++;
				}
			}
		}
		Friends.AddFriend(player);
	}

	/// <summary>
	/// Matches on GameId, not playerId. Returns the first match, or null.
	/// </summary>
	public static Player GetFriend(string gId)
	{
		using (List<Player>.Enumerator enumerator = Friends.friends.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Player current = enumerator.Current;
				if (!current.GameId.Equals(gId))
				{
					continue;
				}
				return current;
			}
		}
		return null;
	}

	public static void Load()
	{
		Friends.friends.Clear();
		// The main player shares the Players table, so rows with the main player's gameId are left
		// out.
		object[] gameId = new object[] { "SELECT * FROM ", "Players", " WHERE ", "gameId", " != '", Friends.SqlText(Globals.mainPlayer.GameId), "'" };
		SQLiteQuery sQLiteQuery = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(gameId));
		while (sQLiteQuery.Step())
		{
			Log.Debug("loading a fd");
			// Item strings are passed empty here and filled from PlayersToItems in the loop below.
			Friends.friends.Add(new Player(sQLiteQuery.GetInteger("playerId"), sQLiteQuery.GetString("gameId"), sQLiteQuery.GetString("playerName"), sQLiteQuery.GetInteger("boyfriendId"), string.Empty, string.Empty, sQLiteQuery.GetString("profilePicURL"), new Skill(sQLiteQuery.GetString("skills")), sQLiteQuery.GetInteger("titleSkill")));
		}
		sQLiteQuery.Release();
		using (List<Player>.Enumerator enumerator = Friends.friends.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Player current = enumerator.Current;
				current.owningItems.Clear();
				current.wearingItems.Clear();
				object[] playerId = new object[] { "SELECT * FROM ", "PlayersToItems", " WHERE ", "playerId", " = ", current.playerId };
				sQLiteQuery = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(playerId));
				while (sQLiteQuery.Step())
				{
					// If several rows exist for one player, the last row read wins.
					current.owningItems = Items.stringToItemList(sQLiteQuery.GetString("purchasedItems"));
					current.wearingItems = Items.stringToItemList(sQLiteQuery.GetString("wearingItems"));
				}
				sQLiteQuery.Release();
				object[] objArray1 = new object[] { "SELECT * FROM ", "PlayerMeta", " WHERE ", "playerId", " = ", current.playerId };
				sQLiteQuery = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(objArray1));
				while (sQLiteQuery.Step())
				{
					if (sQLiteQuery.GetString("metaKey").Equals("rougeAlpha"))
					{
						current.RougeAlpha = sQLiteQuery.GetInteger("intValue");
					}
					if (sQLiteQuery.GetString("metaKey").Equals("eyeShadowAlpha"))
					{
						current.EyeShadowAlpha = sQLiteQuery.GetInteger("intValue");
					}
					else if (sQLiteQuery.GetString("metaKey").Equals("playerDLCVersion"))
					{
						current.PlayerDLCVersion = sQLiteQuery.GetInteger("intValue");
					}
				}
				sQLiteQuery.Release();
				string[] strArrays = new string[] { "SELECT * FROM ", "PlayersToSocials", " WHERE ", "playerId", " = ", null };
				int num = current.playerId;
				strArrays[5] = num.ToString();
				sQLiteQuery = new SQLiteQuery(DatabaseManager.SharedManager.db, string.Concat(strArrays));
				while (sQLiteQuery.Step())
				{
					// Stored social types are upper case, unlike the lower-case names in server
					// data.
					if (sQLiteQuery.GetString("socialType").Equals("FACEBOOK"))
					{
						current.facebookElement.socialId = sQLiteQuery.GetString("socialId");
						current.facebookElement.appearName = sQLiteQuery.GetString("appearName");
					}
					if (sQLiteQuery.GetString("socialType").Equals("GOOGLEPLUS"))
					{
						current.googlePlusElement.socialId = sQLiteQuery.GetString("socialId");
						current.googlePlusElement.appearName = sQLiteQuery.GetString("appearName");
					}
					if (sQLiteQuery.GetString("socialType").Equals("TWITTER"))
					{
						current.twitterElement.socialId = sQLiteQuery.GetString("socialId");
						current.twitterElement.appearName = sQLiteQuery.GetString("appearName");
						current.twitterElement.loginName = sQLiteQuery.GetString("loginName");
						current.twitterElement.loginPassword = sQLiteQuery.GetString("loginPassword");
					}
				}
				sQLiteQuery.Release();
			}
		}
	}

	public static void Save()
	{
		// Nothing is written until the database is ready. The in-memory list is kept either way.
		if (!DatabaseManager.SharedManager.IsInitialized)
		{
			return;
		}
		using (List<Player>.Enumerator enumerator = Friends.friends.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Player current = enumerator.Current;
				List<string> strs = new List<string>();
				// Each friend takes nine statements: the player row, the item lists, three meta
				// keys and three social rows. Updates and inserts cover the same set.
				object[] gameId = new object[] { "UPDATE ", "Players", " SET  ", "gameId", " = '", Friends.SqlText(current.GameId), "', ", "playerName", " = '", Friends.SqlText(current.Name), "', ", "boyfriendId", " = '", current.CurrentBoyfriendId, "', ", "profilePicURL", " = '", Friends.SqlText(current.ProfilePicURL), "', skills = '", Skill.GetSkillAsString(current.getSkill()), "', titleSkill = '", current.TitleSkill, "' WHERE ", "playerId", " = ", current.playerId };
				strs.Add(string.Concat(gameId));
				object[] playerId = new object[] { "UPDATE ", "PlayersToItems", " SET  ", "purchasedItems", " = '", Items.itemListToString(current.owningItems), "', ", "wearingItems", " = '", Items.itemListToString(current.wearingItems), "' WHERE ", "playerId", " = ", current.playerId };
				strs.Add(string.Concat(playerId));
				object[] objArray = new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", current.RougeAlpha, " WHERE ", "playerId", " = ", current.playerId, " AND ", "metaKey", " = 'rougeAlpha'" };
				strs.Add(string.Concat(objArray));
				object[] eyeShadowAlpha = new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", current.EyeShadowAlpha, " WHERE ", "playerId", " = ", current.playerId, " AND ", "metaKey", " = 'eyeShadowAlpha'" };
				strs.Add(string.Concat(eyeShadowAlpha));
				eyeShadowAlpha = new object[] { "UPDATE ", "PlayerMeta", " SET   ", "intValue", " = ", current.PlayerDLCVersion, " WHERE ", "playerId", " = ", current.playerId, " AND ", "metaKey", " = 'playerDLCVersion'" };
				strs.Add(string.Concat(eyeShadowAlpha));
				eyeShadowAlpha = new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(current.facebookElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(current.facebookElement.appearName), "' WHERE ", "playerId", " = ", current.playerId, " AND ", "socialType", " = 'FACEBOOK' " };
				strs.Add(string.Concat(eyeShadowAlpha));
				eyeShadowAlpha = new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(current.googlePlusElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(current.googlePlusElement.appearName), "' WHERE ", "playerId", " = ", current.playerId, " AND ", "socialType", " = 'GOOGLEPLUS' " };
				strs.Add(string.Concat(eyeShadowAlpha));
				eyeShadowAlpha = new object[] { "UPDATE ", "PlayersToSocials", " SET   ", "socialId", " = '", Friends.SqlText(current.twitterElement.socialId), "' ,", "appearName", " = '", Friends.SqlText(current.twitterElement.appearName), "' ,", "loginName", " = '", Friends.SqlText(current.twitterElement.loginName), "' ,", "loginPassword", " = '", Friends.SqlText(current.twitterElement.loginPassword), "' WHERE ", "playerId", " = ", current.playerId, " AND ", "socialType", " = 'TWITTER' " };
				strs.Add(string.Concat(eyeShadowAlpha));
				List<string> strs1 = strs;
				List<string> strs2 = new List<string>();
				object[] objArray1 = new object[] { "INSERT INTO ", "Players", " ", "(", "playerId", ", ", "gameId", ", ", "playerName", ", ", "boyfriendId", ", ", "profilePicURL", ", ", "skills", ", ", "titleSkill", ") VALUES ( ", current.playerId, ",'", Friends.SqlText(current.GameId), "','", Friends.SqlText(current.Name), "',", current.CurrentBoyfriendId, ",'", Friends.SqlText(current.ProfilePicURL), "','", Skill.GetSkillAsString(current.getSkill()), "',", current.TitleSkill, ")" };
				strs2.Add(string.Concat(objArray1));
				object[] playerId1 = new object[] { "INSERT INTO ", "PlayersToItems", " ", "(", "playerId", ", ", "purchasedItems", ", ", "wearingItems", ") VALUES ( ", current.playerId, ",'", Items.itemListToString(current.owningItems), "','", Items.itemListToString(current.wearingItems), "')" };
				strs2.Add(string.Concat(playerId1));
				object[] rougeAlpha = new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", current.playerId, ",'", current.RougeAlpha, "','','rougeAlpha')" };
				strs2.Add(string.Concat(rougeAlpha));
				rougeAlpha = new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", current.playerId, ",'", current.EyeShadowAlpha, "','','eyeShadowAlpha')" };
				strs2.Add(string.Concat(rougeAlpha));
				rougeAlpha = new object[] { "INSERT INTO ", "PlayerMeta", " ", "(", "playerId", ", ", "intValue", ", ", "strValue", ", ", "metaKey", ") VALUES ( ", current.playerId, ",'", current.PlayerDLCVersion, "','','playerDLCVersion')" };
				strs2.Add(string.Concat(rougeAlpha));
				rougeAlpha = new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ") VALUES ( ", current.playerId, ",'FACEBOOK','", Friends.SqlText(current.facebookElement.socialId), "','", Friends.SqlText(current.facebookElement.appearName), "')" };
				strs2.Add(string.Concat(rougeAlpha));
				rougeAlpha = new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ") VALUES ( ", current.playerId, ",'GOOGLEPLUS','", Friends.SqlText(current.googlePlusElement.socialId), "','", Friends.SqlText(current.googlePlusElement.appearName), "')" };
				strs2.Add(string.Concat(rougeAlpha));
				object[] twitterElement = new object[] { "INSERT INTO ", "PlayersToSocials", " ", "(", "playerId", ", ", "socialType", ", ", "socialId", ", ", "appearName", ", ", "loginName", ", ", "loginPassword", ") VALUES ( ", current.playerId, ",'TWITTER','", Friends.SqlText(current.twitterElement.socialId), "','", Friends.SqlText(current.twitterElement.appearName), "','", Friends.SqlText(current.twitterElement.loginName), "','", Friends.SqlText(current.twitterElement.loginPassword), "')" };
				strs2.Add(string.Concat(twitterElement));
				// Existence is checked by gameId, while the statements target rows by playerId.
				// The two must stay consistent for updates to hit.
				DatabaseManager.SharedManager.UpdateOrInsert(string.Concat("SELECT * FROM ", "Players", " WHERE ", "gameId", " = '", Friends.SqlText(current.GameId), "'"), strs1, strs2);
			}
		}
	}

	/// <summary>
	/// Doubles single quotes so a value cannot end the SQL literal. Null passes through as null.
	/// </summary>
	private static string SqlText(string value)
	{
		return (value == null ? null : value.Replace("'", "''"));
	}
}
