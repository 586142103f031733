/*
 * Opens popups in a started game and inspects them through their GameObjects, found by the popup
 * type's name. A popup closes on the next engine frame, so every close is followed by
 * EngineLoop.Step before the test checks that it is gone. Rewards are checked on the player loaded
 * back from storage.
 */
using UnityEngine;
using Xunit;

// Popups opened through PopupManager in a started game, from the host's prefabs.
public class PopupTests
{
	public PopupTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	/// <summary>
	/// Relies on each popup's GameObject being named after its component type, and returns null
	/// when none is showing.
	/// </summary>
	static T Showing<T>() where T : Popup
	{
		GameObject go = GameObject.Find(typeof(T).Name);
		return go == null ? null : go.GetComponent<T>();
	}

	[Fact]
	public void AClosedRewardPopupGivesTheRewardOnceAndItIsSaved()
	{
		Player player = Globals.mainPlayer;
		int coins = player.Coins;
		// The asserts below expect this reward to add 100 coins and 5 gems, raise the player to
		// level 2, add item 303 and set the second skill to 2.
		Reward reward = new Reward(999, -1, 100, 5, 20, 0, "303", new Skill(new int[] { 0, 2, 0, 0, 0 }));
		PopupManager.ShowRewardPopup(reward, "Remote credit", true);
		RewardPopup popup = Showing<RewardPopup>();
		Assert.Equal("100", popup.labelCoins.text);
		Assert.Equal("Remote credit", popup.labelDesc.Text);

		popup.OnBackPressed();
		popup.SilentHide();
		EngineLoop.Step();
		Assert.Null(Showing<RewardPopup>());

		Player loaded = Player.LoadMainPlayer();
		Assert.Equal(coins + 100, loaded.Coins);
		Assert.Equal(5, loaded.Gems);
		Assert.Equal(2, loaded.Level);
		Assert.Equal(2, loaded.getSkill().skill[1]);
		Assert.Contains(Items.getItem(303), loaded.owningItems);
	}

	[Fact]
	public void TheDailyBonusShowsFiveDaysAndStaysUntilItCanClose()
	{
		PopupManager.ShowDailyBonusPopup();
		DailyBonusPopup popup = Showing<DailyBonusPopup>();
		Assert.Equal(new[] { "1000", "2000", "3000", "4000", "20" }, System.Array.ConvertAll(popup.boxes, box => box.amountLabel.text));

		// While canClose is false, the back key leaves the daily bonus showing.
		popup.OnBackPressed();
		EngineLoop.Step();
		Assert.NotNull(Showing<DailyBonusPopup>());
		popup.canClose = true;
		popup.OnBackPressed();
		EngineLoop.Step();
		Assert.Null(Showing<DailyBonusPopup>());
	}

	[Fact]
	public void LeavingTheBoyfriendReplacesTheListAndEndsHimWhenConfirmed()
	{
		Globals.mainPlayer.CurrentBoyfriendId = 2;
		Shop shop = Shops.GetShopById(1);
		PopupManager.ShowDealPopup(shop);
		Assert.Same(shop, VisitShop.shop);

		// A bare list row is enough to trigger the leave action, which closes the deal popup and
		// opens the confirmation popup.
		new GameObject("Row").AddComponent<BoyfriendListItem>().LeaveClicked();
		EngineLoop.Step();
		Assert.Null(Showing<DealPopup>());
		Showing<ThrowBoyfriendPopup>().TickPressed();
		EngineLoop.Step();
		Assert.Null(Showing<ThrowBoyfriendPopup>());
		Assert.Equal(-1, Player.LoadMainPlayer().CurrentBoyfriendId);
	}

	[Fact]
	public void TheBackKeyClosesThePopupOnTopAndWithNoneGoesUpTheSceneMap()
	{
		PopupManager.ShowDailyBonusPopup();
		PopupManager.ShowDailyVideoPopup();
		// Escape closes only the most recently shown popup.
		Input.Press(KeyCode.Escape);
		EngineLoop.Step();
		Assert.Null(Showing<DailyVideoPopup>());
		Assert.NotNull(Showing<DailyBonusPopup>());

		PopupManager.HideAllPopup();
		SceneManager.SharedManager.LoadScene(Scenes.CLOSET, true);
		EngineLoop.Step();
		Input.Press(KeyCode.Escape);
		EngineLoop.Step();
		// With no popup showing, Escape leaves the closet for the home scene.
		Assert.Equal((int)Scenes.HOME, Application.loadedLevel);
	}

	[Fact]
	public void ThePopupOnTopClosesFirstAndHideAllClosesEvenTheDailyBonus()
	{
		Texture2D banner = new Texture2D(2, 2);
		PopupManager.ShowDailyBonusPopup();
		PopupManager.ShowDCBannerPopup("http://events.local/1", banner, true);
		DCBannerPopup popup = Showing<DCBannerPopup>();
		Assert.Same(banner, popup.bannerTexture.mainTexture);
		popup.BannerPressed();
		Assert.Equal("http://events.local/1", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);

		// Two calls close only the banner and leave the daily bonus open; only HideAllPopup
		// removes it here.
		PopupManager.HideLatestPopup();
		PopupManager.HideLatestPopup();
		EngineLoop.Step();
		Assert.Null(Showing<DCBannerPopup>());
		Assert.NotNull(Showing<DailyBonusPopup>());

		PopupManager.HideAllPopup();
		EngineLoop.Step();
		Assert.Null(Showing<DailyBonusPopup>());
	}
}
