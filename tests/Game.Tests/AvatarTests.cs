/*
 * Tests the girl avatar, the closet lists and the rotation control, each inside a freshly started
 * game. NewGirl and NewCloset create the scene objects the scene scripts look for, then step the
 * engine until the girl exists. The tests drive the scripts by calling their press handlers and
 * stepping frames with EngineLoop. Saved state is checked by reloading the main player with
 * Player.LoadMainPlayer, so a change must have been written out as well as applied to
 * Globals.mainPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The girl on the placeholder rig, the closet and the rotation, in a started game.
public class AvatarTests
{
	public AvatarTests()
	{
		// xUnit creates a new instance of the test class for every test, so each test starts with
		// a new data folder and a newly run game.
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	// The cloth shop scene's objects: the scene script, where the girl stands, and the girl it makes.
	internal static CharacterManager NewGirl()
	{
		GameObject reference = new GameObject("CharacterReference");
		// The girl is expected to stand where this reference stands; the wait below checks x, and
		// the first test checks all three axes.
		reference.transform.localPosition = new Vector3(1f, 2f, 3f);
		new GameObject("ClothShop").AddComponent<ClothShopScene>();
		// Waiting for x == 1 as well as for the object ensures the returned girl has already been
		// moved to the reference, not merely created.
		GameStart.Until(() => GameObject.Find("FEMALE") != null && GameObject.Find("FEMALE").transform.localPosition.x == 1f);
		return GameObject.Find("FEMALE").GetComponent<CharacterManager>();
	}

	// The closet scene's objects, with the panels its lists need.
	static ClosetScrollListManager NewCloset()
	{
		ClosetScrollListManager closet = Prefabs.WithWidgets(new GameObject("Closet").AddComponent<ClosetScrollListManager>());
		foreach (GameObject panel in new GameObject[] { closet.scrollPanelC, closet.scrollPanelT }) {
			panel.AddComponent<UICenterOnChild>();
			panel.AddComponent<UIScrollView>();
			panel.AddComponent<UIPanel>();
		}
		closet.scrollPanelC.AddComponent<ClothCatagoryHighlighter>();
		closet.itemNamePanel.gameObject.AddComponent<UIPanel>();
		return closet;
	}

	[Fact]
	public void TheGirlWearsTheItemsColoursHairAndMorphsLipsAndStartsThePose()
	{
		// Items 818 and 808 are the same objects that are worn next, so the girl built afterwards
		// reads these metas.
		Items.getItem(818).meta = "255_0_0_255";
		Items.getItem(808).meta = "1_0_1_0";
		Globals.mainPlayer.wearItem(Items.getItem(818));
		Globals.mainPlayer.wearItem(Items.getItem(808));
		CharacterManager girl = NewGirl();
		// Compared through ToString, which prints one decimal per axis, so float noise below 0.05
		// cannot fail the test.
		Assert.Equal(new Vector3(1f, 2f, 3f).ToString(), girl.transform.localPosition.ToString());
		Color hair = girl.transform.Find("FRONTHAIR").GetComponent<SkinnedMeshRenderer>().materials[0].color;
		Assert.Equal(1f, hair.r);
		Assert.Equal(0f, hair.g);
		MegaMorph face = girl.GetComponentInChildren<MegaMorph>();
		Assert.Equal(100f, face.GetChannel("head_lip_01").Percent);
		Assert.Equal(0f, face.GetChannel("head_lip_02").Percent);
		Assert.Equal(100f, face.GetChannel("head_lip_03_amend").Percent);
		// The pose the girl starts with must be at the head of her animation queue.
		Assert.Equal("pose01", girl.animationQueue[0].name);
	}

	[Fact]
	public void TheClosetListsOwnedCategoriesAndWearingMovesTheTickAndIsSaved()
	{
		CharacterManager girl = NewGirl();
		ClosetScrollListManager closet = NewCloset();
		// The closet fills its lists over several frames, so the test waits until item rows exist.
		GameStart.Until(() => closet.scrollPanelT.GetComponentsInChildren<ClosetItem>().Length > 0);
		CategoryScrollListItem[] categories = closet.scrollPanelC.GetComponentsInChildren<CategoryScrollListItem>();
		// Only categories the player owns items in are listed, so Coat is absent and Top comes
		// first.
		Assert.Equal("Top", categories[0].category.categoryName);
		Assert.DoesNotContain(categories, c => c.category.categoryName == "Coat");
		// Five more frames pass before the first category's sprite name is checked.
		EngineLoop.Run(5);
		Assert.Equal("closet_09_top_b", categories[0].GetComponent<UISprite>().spriteName);

		ClosetItem[] rows = closet.scrollPanelT.GetComponentsInChildren<ClosetItem>();
		// worn is the row of an item currently worn. other is a row neither worn nor the none
		// item, so pressing it really changes the outfit.
		ClosetItem worn = System.Array.Find(rows, r => Globals.mainPlayer.isWearingItem(r.item));
		ClosetItem other = System.Array.Find(rows, r => !Globals.mainPlayer.isWearingItem(r.item) && !Items.isNoneItem(r.item));
		Assert.True(worn.tick.activeSelf);
		// Quest 101 must be unfinished before the press and finished after it, so wearing from the
		// closet is what completes it.
		Assert.False(Quests.GetQuest(101).action.FinishRequirement());
		other.ItemPressed();
		Assert.False(worn.tick.activeSelf);
		Assert.True(other.tick.activeSelf);
		// Reads the saved player, not Globals.mainPlayer, so this confirms that the press was
		// saved.
		Assert.True(Player.LoadMainPlayer().isWearingItem(other.item));
		Assert.True(Quests.GetQuest(101).action.FinishRequirement());
		// The closet pose follows the regeneration, which ends on the default pose.
		EngineLoop.Run(5);
		Assert.Equal("closet_upper", girl.animationQueue[0].name);
	}

	[Fact]
	public void AColourRowWearsItsColourOnTheHairAndIsSaved()
	{
		Globals.mainPlayer.wearItem(Items.getItem(918));
		CharacterManager girl = NewGirl();
		ClosetScrollListManager closet = NewCloset();
		GameStart.Until(() => closet.scrollPanelT.GetComponentsInChildren<ClosetItem>().Length > 0);
		// Item 918 was worn first, so the 818 row in the hair-colour list starts unticked.
		closet.hcsl.SetSubcategory(ItemSubcategories.getSubcategory("HAIRCOLOR"));
		ClosetItem colour = System.Array.Find(closet.hcsl.GetComponentsInChildren<ClosetItem>(), r => r.item.itemId == 818);
		Assert.False(colour.tick.activeSelf);
		colour.ItemPressed();
		// The tick and the hair colour are checked only after five frames, letting the girl
		// regenerate.
		EngineLoop.Run(5);
		Assert.True(colour.tick.activeSelf);
		Assert.Equal(1f, girl.transform.Find("FRONTHAIR").GetComponent<SkinnedMeshRenderer>().materials[0].color.r);
		Assert.True(Player.LoadMainPlayer().isWearingItem(Items.getItem(818)));
	}

	[Fact]
	public void ANewPlayerWearsARandomOutfitWithItsHairAndTheGirlBuilds()
	{
		HashSet<string> outfits = new HashSet<string>();
		// Up to five fresh games, stopping as soon as two different outfits have been seen. The
		// outfit is random, so the test fails only if all five starts give the same one.
		for (int i = 0; i < 5 && outfits.Count < 2; i++) {
			if (i > 0) {
				GameStart.NewDataFolder();
				GameStart.Run();
			}
			// In every fresh game, items 901 and 902 are not worn and items 903, 906 and 918 are
			// not owned.
			Assert.DoesNotContain(Globals.mainPlayer.wearingItems, item => item.itemId == 901 || item.itemId == 902);
			Assert.DoesNotContain(Globals.mainPlayer.owningItems, item => item.itemId == 903 || item.itemId == 906 || item.itemId == 918);
			outfits.Add(Items.itemListToString(Globals.mainPlayer.wearingItems));
		}
		Assert.Equal(2, outfits.Count);
		// NewGirl's wait also checks that the girl builds from the last random outfit.
		NewGirl();
	}

	[Fact]
	public void UnlockAllThenResetBringsBackTheDefaultItems()
	{
		NewGirl();
		ClosetScrollListManager closet = NewCloset();
		GameStart.Until(() => closet.scrollPanelT.GetComponentsInChildren<ClosetItem>().Length > 0);
		EngineLoop.Run(2);
		closet.UnlockAllItems();
		// After unlocking, the saved player owns exactly as many items as Items.initialItemsList
		// holds.
		Assert.Equal(Items.initialItemsList.Count, Player.LoadMainPlayer().owningItems.Count);
		// A dress worn from the unlocked items comes off for a top.
		Globals.mainPlayer.wearItem(Globals.mainPlayer.owningItems.Find(i => i.itemId == 12));
		System.Array.Find(closet.scrollPanelT.GetComponentsInChildren<ClosetItem>(), r => r.item.itemId == 180).ItemPressed();
		Assert.DoesNotContain(Globals.mainPlayer.wearingItems, i => i.itemId == 12);
		closet.ResetToDefaultOwnItem();
		// Resetting brings the saved owned list back to exactly the default purchase string.
		Assert.Equal(Globals.DEFAULT_purchasedItems, Items.itemListToString(Player.LoadMainPlayer().owningItems));
	}

	[Fact]
	public void HoldingRotateTurnsTheGirlAndReleasingEasesHerToAStop()
	{
		CharacterManager girl = NewGirl();
		CharacterRotation rotation = new GameObject("Rotate").AddComponent<CharacterRotation>();
		// One step lets the new rotation script start before it is pressed.
		EngineLoop.Step();
		rotation.RotateClockwise();
		EngineLoop.Run(10);
		// After ten frames of holding, the y angle must have moved away from 0.
		float held = girl.transform.localEulerAngles.y;
		Assert.NotEqual(0f, held);
		rotation.FinishPressing();
		EngineLoop.Run(2);
		float easing = girl.transform.localEulerAngles.y;
		Assert.NotEqual(held, easing);
		// Two frames after release the angle is still changing; after twenty more, five further
		// frames must leave it unchanged, which shows she has stopped.
		EngineLoop.Run(20);
		float stopped = girl.transform.localEulerAngles.y;
		EngineLoop.Run(5);
		Assert.Equal(stopped, girl.transform.localEulerAngles.y);
	}

	[Fact]
	public void TheAvatarRules()
	{
		List<Item> worn = new List<Item>(Globals.mainPlayer.wearingItems);
		// The starting outfit covers every standard subcategory; removing the hair colour must
		// leave HAIRCOLOR as the single missing one.
		Assert.Empty(CharacterManager.CheckForMissingStandardSubcategory(worn));
		worn.RemoveAll(i => i.subCategoryId == (int)ItemSubcategories.Id.HAIRCOLOR);
		Assert.Equal("HAIRCOLOR", Assert.Single(CharacterManager.CheckForMissingStandardSubcategory(worn)).subcategoryName);

		// With no front hair and a back hair whose file is missing, the girl builds and takes her pose.
		Globals.mainPlayer.wearItem(Items.getItem(901));
		Items.getItem(802).meta = "gone";
		CharacterManager girl = null;
		Assert.DoesNotContain("Error", NetworkTests.Logged(() => true, () => girl = NewGirl()));
		Assert.Equal("pose01", girl.CurrAnimationName());
		Assert.Equal("closet_upper", girl.GetClosetAnimationString(ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.TOP)));
		Assert.Equal("closet_lower", girl.GetClosetAnimationString(ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.SKIRT)));
		Assert.Equal("pose01", girl.GetClosetAnimationString(ItemSubcategories.getSubcategory((int)ItemSubcategories.Id.FRONTHAIR)));

		// A clip that ends is dropped from the queue; the last one, looping, plays on.
		Resources.Register("CharacterAssets/Animation/closet_upper", new AnimationClip { length = 0.1f });
		// Both clips last 0.1, short enough to end within the twenty frames run below.
		Resources.Register("CharacterAssets/Animation/pose01", new AnimationClip { length = 0.1f });
		List<string> ended = new List<string>();
		girl.onAnimEnd = name => ended.Add(name);
		girl.InsertAnimation("closet_upper", false);
		girl.QueueAnimation("pose01");
		EngineLoop.Run(20);
		// closet_upper, which does not loop, ends first; pose01 keeps looping, so it ends at least
		// twice and remains the only clip in the queue.
		Assert.Equal("closet_upper", ended[0]);
		Assert.True(ended.FindAll(n => n == "pose01").Count >= 2);
		Assert.Equal("pose01", Assert.Single(girl.animationQueue).name);

		// The head plays its own clip of the same name.
		AnimationClip headClip = new AnimationClip { length = 0.1f };
		Resources.Register("CharacterAssets/Animation/AnimationHead/wave", headClip);
		Resources.Register("CharacterAssets/Animation/wave", new AnimationClip { length = 0.1f });
		girl.PlayAnimation("wave");
		// Body and head each have a clip named wave, so the head's Animation must hold the clip
		// registered under AnimationHead.
		Assert.Same(headClip, System.Array.Find(girl.GetComponentsInChildren<Animation>(), a => a.gameObject.name == "head").GetClip("wave"));
		Assert.Equal("wave", girl.CurrAnimationName());
	}
}
