/*
 * Checks that the first start in a fresh data folder creates the database file and loads every
 * seed table, and that a second start over the same folder reloads identical data and keeps a
 * change saved in between. Snapshot flattens the loaded tables and the player's owned and worn
 * items into one string, so the two starts can be compared directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartFillsTheDatabaseAndTheNextStartLoadsTheSameData()
	{
		string folder = GameStart.NewDataFolder();
		GameStart.Run();
		Assert.True(File.Exists(Path.Combine(folder, DatabaseManager.DATABASE_FILE)));
		// Quests are counted by distinct activity id, so seed entries that share an id are
		// expected to load as a single quest.
		Assert.Equal(Quests.initialQuestsList.Select(q => q.activityId).Distinct().Count(), Quests.questsList.Count);
		Assert.Equal(Rewards.initialRewardsList.Length, Rewards.rewardsList.Count);
		Assert.Equal(Shops.initialShopsList.Count, Shops.shopsList.Count);
		Assert.Equal(Boyfriends.initialBoyfriendsList.Count, Boyfriends.boyfriendsList.Count);
		Assert.Equal(QuestFlags.initialListOfFlags.Count, QuestFlags.listOfFlags.Count);
		Assert.Equal(Jobs.initialJobsList.Count, Jobs.jobsList.Count);
		// The loaded exp table is expected to hold one row more than the seed array.
		Assert.Equal(ExpTable.initialExpTable.Length + 1, ExpTable.expTable.Count);
		Assert.Equal(1, Globals.mainPlayer.Level);
		// An empty result means the new player is wearing an item in every standard subcategory.
		Assert.Empty(CharacterManager.CheckForMissingStandardSubcategory(Globals.mainPlayer.wearingItems));

		// The snapshot leaves out coins, so changing and saving them here does not make it differ
		// from the one taken after the second start.
		string before = Snapshot();
		Globals.mainPlayer.Coins = 1234;
		Globals.mainPlayer.Save();

		// This second start uses the same data folder, so it must load the saved database rather
		// than re-seed it, or the coins would not read 1234.
		GameStart.Run();
		Assert.Equal(before, Snapshot());
		Assert.Equal(1234, Globals.mainPlayer.Coins);
	}

	static string Snapshot()
	{
		List<string> rows = new List<string>();
		rows.AddRange(Quests.questsList.Select(q => q.activityId + q.title + q.description + q.stringAction + q.rewardId));
		rows.AddRange(Rewards.rewardsList.Select(r => r.rewardId + "/" + r.coins + "/" + r.exp + "/" + r.itemIds + "/" + Skill.GetSkillAsString(r.skills)));
		rows.AddRange(Shops.shopsList.Select(s => s.shopName + Items.itemListToString(s.items)));
		rows.AddRange(Boyfriends.boyfriendsList.Select(b => b.boyfriendId + b.boyfriendName + b.meshName));
		rows.AddRange(QuestFlags.listOfFlags.Select(f => f.flagId + f.description + f.intValue + f.strValue));
		rows.Add(Items.itemListToString(Globals.mainPlayer.owningItems) + "|" + Items.itemListToString(Globals.mainPlayer.wearingItems));
		return string.Join("\n", rows);
	}
}
