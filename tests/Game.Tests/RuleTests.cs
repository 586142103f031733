/*
 * Checks catalogue rules on the data a fresh start loads: combining rewards, the exp-to-level
 * table, item list parsing, and how wearing or conflicting items change what the player has on.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The rules the catalogue and the player rest on, on the data the start loads.
public class RuleTests
{
	public RuleTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	[Fact]
	public void CombinedRewardsAddUpEveryPart()
	{
		Reward combined = Rewards.CombineRewards(new List<Reward> { Rewards.getReward(1), Rewards.getReward(37), Rewards.getReward(38) });
		// Coins and exp are summed across the three rewards, item ids are joined, and skills are
		// added slot by slot.
		Assert.Equal(75, combined.coins);
		Assert.Equal(20, combined.exp);
		Assert.Equal("252,475", combined.itemIds);
		Assert.Equal(new int[] { 2, 0, 0, 0, 0 }, combined.skills.skill);
	}

	[Fact]
	public void LevelFollowsTheExpTable()
	{
		Player player = Globals.mainPlayer;
		// Level 2 begins at 20 exp and level 3 at 120; any exp beyond the table gives the last
		// level, Count - 1.
		Assert.Equal(1, player.getLevelByExp(19));
		Assert.Equal(2, player.getLevelByExp(20));
		Assert.Equal(3, player.getLevelByExp(120));
		Assert.Equal(ExpTable.expTable.Count - 1, player.getLevelByExp(int.MaxValue));
	}

	[Fact]
	public void ItemListsSkipUnknownIds()
	{
		// The unknown id 99999 is dropped, and null and empty strings give empty lists.
		Assert.Equal("303,12", Items.itemListToString(Items.stringToItemList("303,99999,12")));
		Assert.Empty(Items.stringToItemList(null));
		Assert.Empty(Items.stringToItemList(string.Empty));
	}

	[Fact]
	public void WearingReplacesTheItemOfTheSameSubcategory()
	{
		Player player = Globals.mainPlayer;
		ItemSubcategory top = ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.TOP);
		Item oldTop = player.wearingItemOfSubcategory(top);
		Item newTop = Items.getItemsFromSubcategory(top.subcategoryid).First(i => !Items.isNoneItem(i) && i != oldTop);
		player.wearItem(newTop);
		Assert.Same(newTop, player.wearingItemOfSubcategory(top));
		Assert.False(player.isWearingItem(oldTop));
		// A subcategory with nothing worn gives null, not its none item.
		Assert.Null(player.wearingItemOfSubcategory(ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.COAT)));
	}

	[Fact]
	public void ADressTakesTheTopOff()
	{
		Player player = Globals.mainPlayer;
		Item dress = Items.getItemsFromSubcategory((int)ItemSubcategories.Id.DRESS).First(i => !Items.isNoneItem(i));
		Item top = player.wearingItemOfSubcategory(ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.TOP));
		// A dress conflicts with the top, so the worn top is replaced by its subcategory's none
		// item instead of being left empty.
		ItemConflicts.Attack(dress, player);
		Item noneTop = Items.getNoneItemOfSubcategory(top.subCategoryId);
		Assert.True(Items.isNoneItem(noneTop));
		Assert.True(player.isWearingItem(noneTop));
		Assert.False(player.isWearingItem(top));
	}
}
