using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player: the main player (Globals.mainPlayer) or a friend. Both live in the Players table and
/// its PlayersToItems, PlayerMeta and PlayersToSocials rows; the main player's progress and the
/// game state in Globals are kept in MainPlayer.
/// </summary>
public class Player {
	public int playerId;
	public string GameId { get; set; }
	public string Name { get; set; }
	public int CurrentBoyfriendId { get; set; }
	public string ProfilePicURL { get; set; }
	public int TitleSkill { get; set; }
	public int Exp { get; set; }
	public int Coins { get; set; }
	public int Gems { get; set; }
	public int Energy { get; set; }
	public int MaxEnergy { get; set; }
	public string LastSyncDate { get; set; }
	public int RougeAlpha { get; set; }
	public int EyeShadowAlpha { get; set; }
	public int PlayerDLCVersion { get; set; }
	public bool ScrolledQuest { get; set; }
	public string DailyVideoTimeStamp { get; set; }

	public List<Item> owningItems;
	public List<Item> wearingItems;
	public SocialElement facebookElement = new SocialElement(SocialElement.TYPE.FACEBOOK);
	public SocialElement googlePlusElement = new SocialElement(SocialElement.TYPE.GOOGLEPLUS);
	public SocialElement twitterElement = new SocialElement(SocialElement.TYPE.TWITTER);

	private Skill skills;

	public Player(int pPlayerId, string pGameId, string pName, int pBoyfriendId, string pPurchasedItems, string pWearingItems, string pProfilePicURL, Skill pSkills, int pTitleSkill) {
		playerId = pPlayerId;
		GameId = pGameId;
		Name = pName;
		CurrentBoyfriendId = pBoyfriendId;
		owningItems = Items.stringToItemList(pPurchasedItems);
		wearingItems = Items.stringToItemList(pWearingItems);
		ProfilePicURL = pProfilePicURL;
		skills = pSkills;
		TitleSkill = pTitleSkill;
		LastSyncDate = string.Empty;
		DailyVideoTimeStamp = string.Empty;
		RougeAlpha = Globals.DEFAULT_rougeAlpha;
		EyeShadowAlpha = Globals.DEFAULT_eyeShadowAlpha;
		PlayerDLCVersion = Globals.DEFAULT_dlcVersion;
	}

	/// <summary>
	/// The level the experience reaches in the ExpTable.
	/// </summary>
	public int Level {
		get { return getLevelByExp(Exp); }
	}

	public Skill getSkill() {
		return skills;
	}

	/// <summary>
	/// The highest level whose total in ExpTable.expTable is at or below exp; level 1 at the least.
	/// </summary>
	public int getLevelByExp(int exp) {
		int level = 1;
		while (level + 1 < ExpTable.expTable.Count && ExpTable.expTable[level + 1] <= exp) {
			level++;
		}
		return level;
	}

	/// <summary>
	/// The item worn in that subcategory, or null when nothing is.
	/// </summary>
	public Item wearingItemOfSubcategory(ItemSubcategory subcat) {
		return wearingItems.Find(item => item.subCategoryId == subcat.subcategoryid);
	}

	public bool isWearingItem(Item item) {
		return wearingItems.Contains(item);
	}

	/// <summary>
	/// Puts the item on in place of whatever was worn in its subcategory.
	/// </summary>
	public void wearItem(Item item) {
		wearingItems.RemoveAll(worn => worn.subCategoryId == item.subCategoryId);
		wearingItems.Add(item);
	}

	/// <summary>
	/// Keeps when the daily video was watched, in UTC, and saves it.
	/// </summary>
	public void UpdateDailyVideoTimeStamp() {
		DailyVideoTimeStamp = System.DateTime.UtcNow.ToString("o");
		Save();
	}

	/// <summary>
	/// Writes the main player and the game state that Globals holds; does nothing until the
	/// database manager reports it is initialized.
	/// </summary>
	public void Save() {
		DatabaseManager dm = DatabaseManager.SharedManager;
		if (!dm.IsInitialized) {
			return;
		}
		dm.Save("INSERT OR REPLACE INTO Players (playerId, gameId, playerName, boyfriendId, profilePicURL, skills, titleSkill) VALUES (?, ?, ?, ?, ?, ?, ?)",
			playerId, GameId, Name, CurrentBoyfriendId, ProfilePicURL, Skill.GetSkillAsString(skills), TitleSkill);
		dm.Save("INSERT OR REPLACE INTO PlayersToItems (playerId, purchasedItems, wearingItems) VALUES (?, ?, ?)",
			playerId, Items.itemListToString(owningItems), Items.itemListToString(wearingItems));
		foreach (KeyValuePair<string, int> meta in new Dictionary<string, int> { { "rougeAlpha", RougeAlpha }, { "eyeShadowAlpha", EyeShadowAlpha }, { "playerDLCVersion", PlayerDLCVersion } }) {
			dm.Save("INSERT OR REPLACE INTO PlayerMeta (playerId, metaKey, intValue, strValue) VALUES (?, ?, ?, '')", playerId, meta.Key, meta.Value);
		}
		dm.Save("INSERT OR REPLACE INTO PlayerMeta (playerId, metaKey, intValue, strValue) VALUES (?, 'dailyVideoTimeStamp', 0, ?)", playerId, DailyVideoTimeStamp);
		foreach (SocialElement social in new SocialElement[] { facebookElement, googlePlusElement, twitterElement }) {
			dm.Save("INSERT OR REPLACE INTO PlayersToSocials (playerId, socialType, socialId, appearName, loginName, loginPassword) VALUES (?, ?, ?, ?, ?, ?)",
				playerId, social.socialType.ToString(), social.socialId, social.appearName, social.loginName, social.loginPassword);
		}
		dm.Save("INSERT OR REPLACE INTO MainPlayer (playerId, exp, coins, gems, energy, maxEnergy, lastSyncDate, scrolledQuest, currentDLCVersion, apparentDLCVersion, isIAP, iapRecord) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
			playerId, Exp, Coins, Gems, Energy, MaxEnergy, LastSyncDate, ScrolledQuest ? 1 : 0, Globals.currentDLCVersion, Globals.apparentDLCVersion, Globals.isIAP ? 1 : 0, Globals.iapRecord);
	}

	/// <summary>
	/// Reads back what Save wrote and restores the game state in Globals; null when no main player
	/// was saved yet.
	/// </summary>
	public static Player LoadMainPlayer() {
		SQLiteDB db = DatabaseManager.SharedManager.db;
		Player player = null;
		SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM MainPlayer INNER JOIN Players ON (MainPlayer.playerId = Players.playerId) INNER JOIN PlayersToItems ON (MainPlayer.playerId = PlayersToItems.playerId)");
		if (query.Step()) {
			player = new Player(query.GetInteger("playerId"), query.GetString("gameId"), query.GetString("playerName"), query.GetInteger("boyfriendId"), query.GetString("purchasedItems"), query.GetString("wearingItems"), query.GetString("profilePicURL"), new Skill(query.GetString("skills")), query.GetInteger("titleSkill"));
			player.Exp = query.GetInteger("exp");
			player.Coins = query.GetInteger("coins");
			player.Gems = query.GetInteger("gems");
			player.Energy = query.GetInteger("energy");
			player.MaxEnergy = query.GetInteger("maxEnergy");
			player.LastSyncDate = query.GetString("lastSyncDate");
			player.ScrolledQuest = query.GetInteger("scrolledQuest") == 1;
			Globals.currentDLCVersion = query.GetInteger("currentDLCVersion");
			Globals.apparentDLCVersion = query.GetInteger("apparentDLCVersion");
			Globals.isIAP = query.GetInteger("isIAP") == 1;
			Globals.iapRecord = query.GetString("iapRecord");
		}
		query.Release();
		if (player == null) {
			return null;
		}
		query = new SQLiteQuery(db, "SELECT * FROM PlayerMeta WHERE playerId = ?");
		query.Bind(player.playerId);
		while (query.Step()) {
			switch (query.GetString("metaKey")) {
			case "rougeAlpha":
				player.RougeAlpha = query.GetInteger("intValue");
				break;
			case "eyeShadowAlpha":
				player.EyeShadowAlpha = query.GetInteger("intValue");
				break;
			case "playerDLCVersion":
				player.PlayerDLCVersion = query.GetInteger("intValue");
				break;
			case "dailyVideoTimeStamp":
				player.DailyVideoTimeStamp = query.GetString("strValue");
				break;
			}
		}
		query.Release();
		query = new SQLiteQuery(db, "SELECT * FROM PlayersToSocials WHERE playerId = ?");
		query.Bind(player.playerId);
		while (query.Step()) {
			foreach (SocialElement social in new SocialElement[] { player.facebookElement, player.googlePlusElement, player.twitterElement }) {
				if (social.socialType.ToString().Equals(query.GetString("socialType"))) {
					social.socialId = query.GetString("socialId");
					social.appearName = query.GetString("appearName");
					social.loginName = query.GetString("loginName");
					social.loginPassword = query.GetString("loginPassword");
				}
			}
		}
		query.Release();
		return player;
	}
}
