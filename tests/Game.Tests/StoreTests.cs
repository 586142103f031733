/*
 * Every test starts from a fresh data folder and a started game whose settings come from the
 * MUNERIS_SETTINGS environment variable, and it resets the static IAP flag, IAP record and
 * takeover count; Dispose clears the variable again. The tests drive popups and the manager,
 * advance the engine with EngineLoop.Step, and check the reloaded player, the AppEvents.Reported
 * list and console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Muneris.AppEvent;
using Muneris.VirtualStore;
using UnityEngine;
using Xunit;

// Rewarded video, interstitials, the store and analytics through the Muneris and Heyzap stand-ins,
// with the README's sample settings, in a started game.
public class StoreTests : IDisposable
{
	public StoreTests()
	{
		// The variable is process-wide, and the cargo getters and store prices read it, so Dispose
		// must clear it after each test.
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", Path.Combine(AppContext.BaseDirectory, "muneris-settings.json"));
		GameStart.NewDataFolder();
		GameStart.Run();
		// These globals are static and would otherwise keep values set by an earlier test.
		Globals.isIAP = false;
		Globals.iapRecord = string.Empty;
		Globals.takeoverShownCount = 0;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", null);
	}

	static void CloseRewardPopup()
	{
		// The step after Hide lets the engine apply the hide before the next lookup or purchase.
		GameObject.Find("RewardPopup").GetComponent<RewardPopup>().Hide();
		EngineLoop.Step();
	}

	static ProductMessage Message(string productId, long quantity)
	{
		// Wraps a single product with the given quantity in one bundle, the shape a delivered
		// purchase takes.
		return new ProductMessage("iap", new List<ProductPackageBundle> { new ProductPackageBundle(new Product(productId, productId, string.Empty), quantity) });
	}

	[Fact]
	public void TheDailyVideoGivesTheCargosGemsAndStampsThePlayer()
	{
		PopupManager.ShowDailyVideoPopup();
		// The step lets the popup appear before it is looked up.
		EngineLoop.Step();
		GameObject.Find("DailyVideoPopup").GetComponent<DailyVideoPopup>().onVideoOfferPressed();
		EngineLoop.Step();
		Assert.Null(GameObject.Find("DailyVideoPopup"));
		CloseRewardPopup();
		Player loaded = Player.LoadMainPlayer();
		// The 10 gems match the daily_video_offers cargo value that the cargo test reads.
		Assert.Equal(10, loaded.Gems);
		Assert.NotEmpty(loaded.DailyVideoTimeStamp);
	}

	[Fact]
	public void AnInterstitialShowsOnlyAtItsScenesAndOncePerSession()
	{
		// Reported accumulates across the run, so only featured events added after this count are
		// compared.
		int featured = AppEvents.Reported.FindAll(e => e.Key == "featured").Count;
		// HOME is not an interstitial scene; of four LOADING calls, only the first shows one.
		GameStateManager.SharedManager.CheckToShowinterstitial(Scenes.HOME);
		Assert.Equal(0, Globals.takeoverShownCount);
		for (int i = 0; i < 4; i++)
			GameStateManager.SharedManager.CheckToShowinterstitial(Scenes.LOADING);
		Assert.Equal(1, Globals.takeoverShownCount);
		// A shown interstitial may or may not report a featured event, hence the range 0 to 1.
		Assert.InRange(AppEvents.Reported.FindAll(e => e.Key == "featured").Count - featured, 0, 1);
	}

	[Fact]
	public void TheStoreShowsThePricesAndAPurchaseIsNeverPaid()
	{
		// A package with no local price shows the game's fallback.
		string settings = Path.Combine(Path.GetTempPath(), "muneris-settings-" + Guid.NewGuid().ToString("N") + ".json");
		// Copies the settings with the local price of coins_60000 removed and points the variable
		// at the copy.
		File.WriteAllText(settings, File.ReadAllText(Environment.GetEnvironmentVariable("MUNERIS_SETTINGS")).Replace("\"coins_60000\", \"price\": 4.99, \"localPrice\": \"US$4.99\"", "\"coins_60000\", \"price\": 4.99"));
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", settings);
		PopupManager.ShowIAPPopup();
		IAPPopup popup = GameObject.Find("IAPPopup").GetComponent<IAPPopup>();
		Assert.Equal("US$4.99", popup.priceLabels[2].text);
		Assert.Equal("US$9.99", popup.priceLabels[3].text);
		// The package without a local price is expected at index 5, shown as "US 4.99" instead of
		// "US$4.99".
		Assert.Equal("US 4.99", popup.priceLabels[5].text);

		popup.BuyPressed(IAPPopup.IAPPackageIds.gems_100);
		MunerisManager.SharedManager.MakePurchase("no_such_package");
		// Buying gems_100 is reported as a cancelled purchase and an unknown package as a failed
		// one, in that order, so neither grants gems or sets isIAP.
		Assert.Equal("In_App_Purchase_Cancelled", AppEvents.Reported[AppEvents.Reported.Count - 2].Key);
		Assert.Equal("In_App_Purchase_Failed", AppEvents.Reported[AppEvents.Reported.Count - 1].Key);
		Assert.Equal(0, Player.LoadMainPlayer().Gems);
		Assert.False(Globals.isIAP);
	}

	[Fact]
	public void GemsBoughtAreDoubledTheFirstTimeThenRaisedByAnIAPFeature()
	{
		VirtualStore.DeliverProductMessage(Message("gem", 100));
		// The first purchase of 100 gems is doubled to 200.
		Assert.Equal("200", GameObject.Find("RewardPopup").GetComponent<RewardPopup>().labelGems.text);
		CloseRewardPopup();
		Assert.Equal(200, Player.LoadMainPlayer().Gems);
		Assert.True(Globals.isIAP);

		// The period runs from yesterday to two days ahead as "yyyy-MM-dd|yyyy-MM-dd", so today
		// falls inside it.
		string period = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd") + "|" + DateTime.UtcNow.AddDays(2).ToString("yyyy-MM-dd");
		Features.featuresList.Add(new Feature(9, "Gems week", "iap", 0, 0, 20, period, new List<int>(), new List<int>(), new List<int>(), new List<string> { "gems_100" }));
		// With the feature active, this second purchase gives 120 gems instead of 100, so the
		// total is 200 + 120 = 320.
		VirtualStore.DeliverProductMessage(Message("gem", 100));
		CloseRewardPopup();
		Assert.Equal(320, Player.LoadMainPlayer().Gems);
		// The record is a comma-joined list of package ids, one per delivery; a "gem" product is
		// recorded as gems_100.
		Assert.Equal("gems_100,gems_100", Globals.iapRecord);
	}

	[Fact]
	public void AnalyticsAndPlacementsReachTheSDK()
	{
		MunerisManager manager = MunerisManager.SharedManager;
		manager.CompletePPA(MunerisManager.PPA.ReachLevel2);
		manager.ShowMoreApps();
		manager.ShowCustomerSupport();
		Assert.Equal(new[] { "ReachLevel2", "moreapps", "customersupport" }, AppEvents.Reported.GetRange(AppEvents.Reported.Count - 3, 3).ConvertAll(e => e.Key));
		Assert.True(manager.HasVideoOffers());
		Assert.False(manager.HasOtherOffers());
		Assert.False(manager.HasMovieVideoOffers());

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Output and the fail callback are swapped back in finally, so a failing assert does not
		// leak them into later tests.
		Console.SetOut(log);
		List<string> failed = new List<string>();
		MunerisCallback.onTakeoverFailCallback = name => failed.Add(name);
		try {
			// The first call finds no banner and loads one, and the second finds it loaded. After
			// removal a new banner is loaded, giving two null responses and two loads.
			manager.ShowBannerAds();
			manager.ShowBannerAds();
			manager.ShowFeatured();
			// The featured takeover closes normally; offers reaches the fail callback.
			manager.ShowOffers();
			// A removed banner is not shown again; a new one is asked for.
			manager.RemoveBannerAds();
			manager.ShowBannerAds();
		} finally {
			Console.SetOut(console);
			MunerisCallback.onTakeoverFailCallback = null;
		}
		Assert.Equal(2, Regex.Matches(log.ToString(), "banner response is null...").Count);
		Assert.Equal(2, Regex.Matches(log.ToString(), "Loaded Banner Ad").Count);
		Assert.Contains("banner response is HERE!", log.ToString());
		Assert.Contains("The TakeOver closed featured", log.ToString());
		Assert.Equal(new[] { "offers" }, failed);
	}

	[Fact]
	public void CargoGettersFallBackOnAMissingKeyOrNoCargo()
	{
		GameStateManager game = GameStateManager.SharedManager;
		// A present key returns its cargo value whatever the fallback. A missing key returns 0,
		// empty, false or null, and only the float getter returns its fallback.
		Assert.Equal(10, game.GetCargoIntForKey("daily_video_offers", 3));
		Assert.Equal(0, game.GetCargoIntForKey("missing", 3));
		Assert.Equal(string.Empty, game.GetCargoStringForKey("missing"));
		Assert.False(game.GetCargoBoolForKey("missing", true));
		Assert.Equal(1.5f, game.GetCargoFloatForKey("missing", 1.5f));
		Assert.Null(game.GetCargoValueForKey("missing"));

		// With no settings there is no cargo at all, so the int and bool getters return their
		// fallbacks and the string getter returns null.
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", null);
		Assert.Equal(3, game.GetCargoIntForKey("daily_video_offers", 3));
		Assert.Null(game.GetCargoStringForKey("daily_video_offers"));
		Assert.True(game.GetCargoBoolForKey("ads_enable_dc_banner_system", true));
	}
}
