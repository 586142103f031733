/*
 * Changes rows in memory, saves them, reloads them and compares, using apostrophes and double
 * quotes in text values. The folder is a static field, so every test instance reuses it. The
 * environment variable is set before Run so the game reads from that folder.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Each table class writes a changed row through its own Save and reads it back through its Load,
// with quotes in its text values; every test starts on the database the first test created.
public class RoundTripTests
{
	/// <summary>
	/// Static, so it is created once for the whole class, unlike the per-test folders of the other
	/// classes.
	/// </summary>
	static readonly string folder = GameStart.NewDataFolder();

	public RoundTripTests()
	{
		// Set before Run so the start opens this folder's database.
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		GameStart.Run();
	}

	[Fact]
	public void QuestFlagsInsertANewFlagAndUpdateAnExistingOne()
	{
		// The flag is new, so the first Save must insert it.
		QuestFlags.listOfFlags.Add(new QuestFlag(999, "it's new", 7, "a'b"));
		QuestFlags.Save();
		QuestFlags.Load();
		Assert.Equal("it's new", QuestFlags.GetFlag(999).description);
		QuestFlags.SetFlag(999, 8);
		QuestFlags.Save();
		QuestFlags.Load();
		// Saving the changed flag again must update its row and not add a second one.
		Assert.Single(QuestFlags.listOfFlags, f => f.flagId == 999);
		Assert.Equal(8, QuestFlags.GetFlag(999).intValue);
		Assert.Equal("a'b", QuestFlags.GetFlag(999).strValue);
	}

	[Fact]
	public void QuestsKeepTheirStateAndActivity()
	{
		Quest quest = Quests.questsList[0];
		quest.title = "Amy's quest";
		quest.isCompleted = true;
		quest.timeLeft = 5;
		Quests.Save();
		Quests.Load();
		Quest loaded = Quests.GetQuest(quest.activityId);
		Assert.Equal("Amy's quest", loaded.title);
		Assert.True(loaded.isCompleted);
		Assert.Equal(5, loaded.timeLeft);
		Assert.Equal(quest.stringAction, loaded.stringAction);
	}

	[Fact]
	public void RewardsKeepItemsAndSkills()
	{
		Reward reward = Rewards.getReward(1);
		reward.coins = 5;
		// Item ids are kept as a comma-separated string and the skills as a five-value array.
		reward.itemIds = "93,101";
		reward.skills = new Skill(new int[] { 1, 2, 3, 4, 5 });
		Rewards.Save();
		Rewards.Load();
		Reward loaded = Rewards.getReward(1);
		Assert.Equal(5, loaded.coins);
		Assert.Equal("93,101", loaded.itemIds);
		Assert.Equal(new int[] { 1, 2, 3, 4, 5 }, loaded.skills.skill);
	}

	[Fact]
	public void ShopsKeepTheirNameAndItems()
	{
		Shop shop = Shops.GetShopById(1);
		shop.shopName = "Amy's shop";
		shop.items.Add(Items.getItem(12));
		Shops.Save();
		Shops.Load();
		Shop loaded = Shops.GetShopById(1);
		Assert.Equal("Amy's shop", loaded.shopName);
		Assert.Equal(Items.itemListToString(shop.items), Items.itemListToString(loaded.items));
	}

	[Fact]
	public void BoyfriendsPostersConflictsAndFeaturesComeBack()
	{
		Boyfriends.boyfriendsList[0].boyfriendName = "O'Neil";
		Boyfriends.Save();
		Posters.postersList[0].posterURL = "http://host/it's";
		Posters.Save();
		ItemConflicts.allConflictDBs.Add(new ItemConflictDB(303, 12, ItemConflicts.ConflictType.I2I, ItemConflicts.ConflictAction.DESTROY));
		ItemConflicts.Save();
		// The feature name carries both an apostrophe and double quotes.
		Features.featuresList.Add(new Feature(7, "Amy's \"best\"", "item", 1, 2, 3, "x", new List<int> { 303 }, new List<int>(), new List<int>(), new List<string>()));
		Features.Save();

		Boyfriends.Load();
		Posters.Load();
		ItemConflicts.Load();
		Features.Load();
		Assert.Contains(Boyfriends.boyfriendsList, b => b.boyfriendName == "O'Neil");
		Assert.Equal("http://host/it's", Posters.postersList[0].posterURL);
		// The saved conflict row must come back as a live entry in allConflicts, not only in
		// allConflictDBs.
		Assert.Contains(ItemConflicts.allConflicts, c => c.attacker == 303 && c.defenser == 12 && c.action == ItemConflicts.ConflictAction.DESTROY);
		Assert.Equal("Amy's \"best\"", Features.featuresList.Single(f => f.featureId == 7).featureName);
	}

	[Fact]
	public void ItemsAndJobsComeBack()
	{
		Item item = Items.getItem(303);
		item.itemName = "Amy's top";
		item.md5Hashs.Add("abc");
		item.bundleUrls.Add("http://host/a.unity3d");
		Items.Save();
		Jobs.getJob(1).title = "Amy's job";
		Jobs.Save();

		Items.Load();
		Jobs.Load();
		Assert.Equal("Amy's top", Items.getItem(303).itemName);
		Assert.Equal(new List<string> { "abc" }, Items.getItem(303).md5Hashs);
		Assert.Equal(new List<string> { "http://host/a.unity3d" }, Items.getItem(303).bundleUrls);
		Assert.Equal("Amy's job", Jobs.getJob(1).title);
		// Reloading must not duplicate jobs, so the count still equals the initial list.
		Assert.Equal(Jobs.initialJobsList.Count, Jobs.jobsList.Count);
	}

	[Fact]
	public void TheMainPlayerAndTheGameStateComeBack()
	{
		Player player = Globals.mainPlayer;
		player.Name = "Amy's";
		player.Exp = 25;
		player.RougeAlpha = 100;
		player.googlePlusElement.socialId = "g+1";
		player.wearItem(Items.getItem(303));
		Globals.isIAP = true;
		Globals.iapRecord = "gems_1";
		Globals.currentDLCVersion = 3;
		player.Save();
		// The globals are saved with the player; clearing them before the load shows that they
		// come back from storage.
		Globals.isIAP = false;
		Globals.iapRecord = string.Empty;
		Globals.currentDLCVersion = 0;

		Player loaded = Player.LoadMainPlayer();
		Assert.Equal("Amy's", loaded.Name);
		// Exp 25 is past the level 2 threshold of 20 and short of 120, so the loaded level is 2.
		Assert.Equal(2, loaded.Level);
		Assert.Equal(100, loaded.RougeAlpha);
		Assert.Equal("g+1", loaded.googlePlusElement.socialId);
		Assert.True(loaded.isWearingItem(Items.getItem(303)));
		Assert.True(Globals.isIAP);
		Assert.Equal("gems_1", Globals.iapRecord);
		Assert.Equal(3, Globals.currentDLCVersion);
	}

	[Fact]
	public void FriendsAreKeptApartFromTheMainPlayer()
	{
		Player friend = new Player(5, "g5", "O'Neil", 2, "303,12", "303", "http://pic", new Skill("1,2,3,4,5"), 1);
		friend.twitterElement.loginName = "o'neil";
		// Friends are stored apart from the main player, so after the reload the friend list holds
		// just this one entry.
		Friends.AddFriend(friend);
		Friends.Load();
		Player loaded = Friends.GetFriend("g5");
		Assert.Single(Friends.friends);
		Assert.Equal("O'Neil", loaded.Name);
		Assert.Equal("303,12", Items.itemListToString(loaded.owningItems));
		Assert.Equal("o'neil", loaded.twitterElement.loginName);
	}
}
