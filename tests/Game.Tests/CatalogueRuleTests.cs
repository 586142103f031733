/*
 * Tests the lookup rules of the catalogues that the game start loads. Each test first gets a new
 * data folder and a full start from the constructor. It then adds rows to static lists (features,
 * posters, conflict rows, visit records) or passes server-style hashtables, and checks what the
 * lookups return. Features are saved and loaded back before they are checked, so their type
 * strings go through the same reading as stored data. The language check sets an environment
 * variable and clears it in a finally block, so later tests see the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the catalogues carry, and the device utilities, on the data the start loads.
public class CatalogueRuleTests
{
	/// <summary>
	/// xUnit builds a new instance for every fact, so each fact runs after its own NewDataFolder
	/// and Run.
	/// </summary>
	public CatalogueRuleTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	/// <summary>
	/// Joins two day offsets from now with a bar, dates written without zero padding. Period(-1, 1)
	/// spans yesterday to tomorrow, so it is running; Period(1, 3) has not started yet; Period(-3,
	/// -1) is already over.
	/// </summary>
	static string Period(int from, int to)
	{
		return DateTime.UtcNow.AddDays(from).ToString("yyyy-M-d") + "|" + DateTime.UtcNow.AddDays(to).ToString("yyyy-M-d");
	}

	/// <summary>
	/// The name is fixed and the other numbers are 0, 0 and 10. Items, shops, subcategories and
	/// packages are given as comma text and parsed by the Features list readers, as stored data
	/// would be.
	/// </summary>
	static Feature NewFeature(int id, string type, string period, string items, string shops, string subcats, string packages)
	{
		return new Feature(id, "Sale " + id, type, 0, 0, 10, period, Features.stringToIntList(items), Features.stringToIntList(shops),
			Features.stringToIntList(subcats), Features.stringToStringList(packages));
	}

	// A server-data hashtable from key, value pairs.
	static Hashtable Table(params object[] pairs)
	{
		Hashtable table = new Hashtable();
		// Reads the arguments two at a time, key at the even index and value after it, so the
		// count must be even.
		for (int i = 0; i < pairs.Length; i += 2)
			table[pairs[i]] = pairs[i + 1];
		return table;
	}

	[Fact]
	public void UnzipsAnArchiveAndMapsTheSystemLanguage()
	{
		// Writes a real one-entry zip under the persistent data path. The entry sits inside a
		// folder, so the check also covers a nested path after unzipping.
		string zip = Path.Combine(Application.persistentDataPath, "pack.zip");
		using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
		using (StreamWriter writer = new StreamWriter(archive.CreateEntry("pack/a.txt").Open()))
			writer.Write("hello");
		string location = Path.Combine(Application.persistentDataPath, "unzipped");
		UtilsHelper.UnzipFile(zip, location, "UnzipListener");
		Assert.Equal("hello", File.ReadAllText(Path.Combine(location, "pack", "a.txt")));

		try {
			// Each system language name maps to its code. A null value, which leaves the variable
			// unset, falls back to English.
			foreach ((string name, LanguageCode code) in new[] { ("French", LanguageCode.FR), ("ChineseSimplified", LanguageCode.ZH_CN),
				("ChineseTraditional", LanguageCode.ZH_TW), (null, LanguageCode.EN) }) {
				Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", name);
				Assert.Equal(code, UtilsHelper.GetDeviceLanguage());
			}
		} finally {
			// Clears the variable even when an assertion fails, so other tests read the default
			// language.
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
		}
	}

	[Fact]
	public void AFriendFromServerDataComesBack()
	{
		// Every value arrives as a string, numbers included. playerMeta and playerSocial are
		// nested tables keyed by index strings. The meta entries are matched by metaKey to the
		// rouge alpha and the content version, and the social entries by network type.
		Friends.AddFriend(Table("playerId", "42", "gameId", "g42", "playerName", "Bea", "boyfriendId", "3", "purchasedItems", "303,12",
			"wearingItems", "303", "skills", "1,2,3,4,5", "skillTitle", "2",
			"playerMeta", Table("0", Table("metaKey", "rougeAlpha", "intValue", "100"), "1", Table("metaKey", "dlcVersion", "intValue", "4")),
			"playerSocial", Table("0", Table("socialNetworkId", "fb-1", "socialNetworkType", "facebook"), "1", Table("socialNetworkId", "g-1", "socialNetworkType", "google"))));
		// Without a name, items or skills a friend gets the defaults.
		Friends.AddFriend(Table("playerId", "43", "gameId", "g43"));
		Friends.Load();

		Player bea = Friends.GetFriend("g42");
		// Checks every parsed field in one joined string: name, boyfriend, owned items, worn
		// items, the five skill values, title skill, the two meta values and both social ids.
		Assert.Equal("Bea 3 303,12 303 1,2,3,4,5 2 100 4 fb-1 g-1", string.Join(" ", bea.Name, bea.CurrentBoyfriendId, Items.itemListToString(bea.owningItems),
			Items.itemListToString(bea.wearingItems), Skill.GetSkillAsString(bea.getSkill()), bea.TitleSkill, bea.RougeAlpha, bea.PlayerDLCVersion,
			bea.facebookElement.socialId, bea.googlePlusElement.socialId));
		Player other = Friends.GetFriend("g43");
		// A friend given only ids gets a name made from its game id with an N prefix, no boyfriend
		// (-1) and the skill row 1,0,0,0,0.
		Assert.Equal("Ng43 -1 1,0,0,0,0", string.Join(" ", other.Name, other.CurrentBoyfriendId, Skill.GetSkillAsString(other.getSkill())));
		Assert.Equal(Globals.DEFAULT_wearingItems, Items.itemListToString(other.wearingItems));
	}

	[Fact]
	public void FeaturesAreFoundWhileRunningAndKeepTheirType()
	{
		string running = Period(-1, 1);
		// Sets up six features: 1 has not started yet; 2 is running on the same package; 3 is
		// running on shop 1; 4 is an item sale that is over; 5 is running on subcategory 27; 6 is
		// running on shop 2 with subcategory 27.
		Features.featuresList.AddRange(new[] { NewFeature(1, "iap", Period(1, 3), "", "", "", "gems_100"), NewFeature(2, "iap", running, "", "", "", "gems_100"),
			NewFeature(3, "shop", running, "", "1", "", ""), NewFeature(4, "item", Period(-3, -1), "303", "", "", ""),
			NewFeature(5, "subcategories", running, "", "", "27", ""), NewFeature(6, "shopsubcat", running, "", "2", "27", "") });
		// After the save and load, lower-case type strings come back as the upper-case feature
		// types, and "subcategories" becomes SUBCATEGORY.
		Features.Save();
		Features.Load();

		Assert.Equal("IAP,IAP,SHOP,ITEM,SUBCATEGORY,SHOPSUBCAT", string.Join(",", Features.featuresList.Select(f => f.featureType)));
		// Feature 1 shares the package but has not started, so the running feature 2 is returned.
		Assert.Equal(2, Features.GetFeatureOfIAPPackageId("gems_100").featureId);
		Assert.Equal(3, Features.GetFeatureOfShop(Shops.GetShopById(1)).featureId);
		Assert.Null(Features.GetFeatureOfShop(Shops.GetShopById(2)));
		// Item 303 is of subcategory 27; the sale on the item itself is over.
		Assert.Equal(5, Features.GetFeatureOfItem(Items.getItem(303)).featureId);
		Assert.Equal(6, Features.GetFeatureOfShopCat(Shops.GetShopById(2), ItemSubcategories.getSubcategory(27)).featureId);
		// Feature 6 is tied to shop 2, so shop 1 with the same subcategory finds nothing. Feature
		// 5 has no shop, so it does not answer a shop-and-subcategory lookup.
		Assert.Null(Features.GetFeatureOfShopCat(Shops.GetShopById(1), ItemSubcategories.getSubcategory(27)));
	}

	[Fact]
	public void ConflictsTakeOffOnDestroyOnlyAndAnItemRuleOverridesItsSubcategories()
	{
		Player p = Globals.mainPlayer;
		// 12 is a dress, 3 a top, 22 a skirt and 434 a necklace that the dress asks to swap.
		Item dress = Items.getItem(12), top = Items.getItem(3), skirt = Items.getItem(22), necklace = Items.getItem(434);
		p.wearItem(top);
		p.wearItem(skirt);
		p.wearItem(necklace);
		// With no conflict row yet, the necklace needs no alternative.
		Assert.False(ItemConflicts.NeedToAlternative(necklace, p));
		// The new row ties item 12 to item 3 as an item-to-item alternative. It goes to the front
		// of the rows, and the conflicts are then regenerated from the rows so that it takes part.
		ItemConflicts.allConflictDBs.Insert(0, new ItemConflictDB(12, 3, ItemConflicts.ConflictType.I2I, ItemConflicts.ConflictAction.ALTERNATIVE));
		ItemConflicts.GenerateConflictsByDB();
		p.wearItem(dress);
		// Wearing the dress takes nothing off by itself; only Attack removes the skirt. The item
		// rule for the top overrides its subcategory rule, so the top stays on and, like the
		// necklace, is marked as needing an alternative.
		ItemConflicts.Attack(dress, p);
		Assert.False(p.isWearingItem(skirt));
		Assert.True(p.isWearingItem(top) && p.isWearingItem(necklace));
		Assert.True(ItemConflicts.NeedToAlternative(necklace, p) && ItemConflicts.NeedToAlternative(top, p));
	}

	[Fact]
	public void PostersAndScenesPointWhereTheyLead()
	{
		// Posters lead to shops by their link text. Poster 3's text has spaces around it and still
		// matches shop 1. For shop 2, poster 2 comes first in the list and wins over 4.
		Posters.postersList.AddRange(new[] { new Poster(2, "", 1, "Shop2", 1, "", 1, 0), new Poster(3, "", 1, " Shop1 ", 1, "", 1, 0),
			new Poster(4, "", 1, "Shop2", 1, "", 1, 0) });
		Assert.Equal(3, Posters.GetPosterOfShop(Shops.GetShopById(1)).posterId);
		Assert.Equal(2, Posters.GetPosterOfShop(Shops.GetShopById(2)).posterId);
		Assert.Null(Posters.GetPosterOfShop(Shops.GetShopById(3)));

		// Builds the scene tree before looking up parents. LOADING leads to TITLE, TITLE to
		// INITDB, and INITDB, at the root, to NONE.
		ScenesMap.Build();
		Assert.Equal(new[] { Scenes.HOME, Scenes.BOYFRIENDMAP, Scenes.MINIGAME, Scenes.TITLE, Scenes.INITDB, Scenes.NONE },
			new[] { Scenes.CLOSET, Scenes.BOYFRIEND, Scenes.MINIGAMECOINDROP, Scenes.LOADING, Scenes.TITLE, Scenes.INITDB }.Select(ScenesMap.FindParentScenesWithScenes));
	}

	[Fact]
	public void BoyfriendsAreChosenByLocationCharismaAndFlirt()
	{
		Boyfriend will = Boyfriends.GetBoyfriend(1), charlie = Boyfriends.GetBoyfriend(2), sam = Boyfriends.GetBoyfriend(3), rich = Boyfriends.GetBoyfriend(8);
		// At location 3 only Sam and Rich need no charisma.
		Assert.Same(rich, Boyfriends.GetBoyfriendByCriteria(3, 39, new List<Boyfriend> { sam }));
		// With Will's and Charlie's timers running nobody qualifies at location 1: anyone else there is picked.
		will.rewardTimer = charlie.rewardTimer = 100;
		Boyfriend anyone = Boyfriends.GetBoyfriendByCriteria(1, 0, new List<Boyfriend> { will });
		// Only the location and the exclusion are checked, since the fallback may return any
		// boyfriend at location 1.
		Assert.True(anyone.location.Contains(1) && anyone != will);

		// Once the other three reach 10000 flirt experience, the one-argument overload returns
		// boyfriend 8.
		will.flirtExp = charlie.flirtExp = sam.flirtExp = 10000;
		Assert.Same(rich, Boyfriends.GetBoyfriendByCriteria(39));
	}

	[Fact]
	public void ExpBarsSkillTiersAndVisitsFollowTheirTables()
	{
		// Level 3 runs from 120 to 510; 70 lies half-way through level 2, 20 to 120.
		Globals.mainPlayer.Exp = 315;
		// For the player's own exp the bar is (315 - 120) / (510 - 120) = 0.5. With an argument
		// the same fraction is taken for that value: (70 - 20) / (120 - 20) = 0.5.
		Assert.Equal(0.5f, ExpTable.InverseLerp());
		Assert.Equal(0.5f, ExpTable.InverseLerp(70));
		// Exp beyond the last level gives a full bar of 1.
		Globals.mainPlayer.Exp = int.MaxValue;
		Assert.Equal(1f, ExpTable.InverseLerp());

		// A tier is reached at its threshold; below the lowest one the first tier counts.
		Assert.Equal(new[] { 23, 23, 61, 1, 60 }, new[] { (1, 100), (1, 90), (1, 0), (0, 0), (4, 20000) }.Select(t => SkillTable.GetSkillTier(t.Item1, t.Item2).skillTierId));
		Assert.Equal(24, SkillTable.GetNextSkillTier(1, 100).skillTierId);
		// Nothing follows the tier reached at 12150, so the next tier is null.
		Assert.Null(SkillTable.GetNextSkillTier(1, 12150));

		Globals.visitedGameIds = new List<VisitRecord> { new VisitRecord("g1", new DateTime(2021, 3, 5, 9, 7, 3)), new VisitRecord("g2", new DateTime(2024, 12, 31, 23, 59, 0)) };
		// Each record is the game id, a comma, then the time as year-month-day-hour-minute-second
		// with no padding; records are joined by bars.
		Assert.Equal("g1,2021-3-5-9-7-3|g2,2024-12-31-23-59-0", VisitRecord.GetRecordsAsString());
		Assert.Same(Globals.visitedGameIds[1], VisitRecord.FindRecordOfId("g2"));
		Assert.Null(VisitRecord.FindRecordOfId("g3"));
		// Resets the shared static list so the records do not reach other tests.
		Globals.visitedGameIds = new List<VisitRecord>();
	}
}
