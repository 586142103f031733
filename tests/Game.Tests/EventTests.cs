/*
 * Event banner tests. The constructor writes an event list and a settings file to a temporary
 * folder, points the server stub and the settings reader at them through environment variables,
 * and sets the device language to French before the start. A banner check loads the LOADING scene,
 * waits up to 300 frames for the banner popup and reads its link. The stored save list records how
 * often each event was shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The event banners through EventSystemController and GameStateManager, against stubs/Server.
public class EventTests : IDisposable
{
	// 1 is preferred and has a French banner, shown once; 2 has only the default English one; 3 would be preferred
	// most but its dates are over.
	const string Events = @"[
		{ ""event_id"": 1, ""start_date"": ""2020-01-01 00:00:00"", ""end_date"": ""2099-01-01 00:00:00"", ""priority"": 1, ""type"": ""banner"",
		  ""repeats"": { ""repeat_count"": ""1"" }, ""config"": { ""default_lang"": ""English"", ""delete"": ""0"", ""disable"": ""0"",
		  ""English"": { ""imgsd"": ""https://eventsys-api.example/banners/1en.png"", ""imghd"": ""https://eventsys-api.example/banners/1en.png"", ""linkurl"": ""https://events.example/1/en"" },
		  ""French"": { ""imgsd"": ""https://eventsys-api.example/banners/1fr.png"", ""imghd"": ""https://eventsys-api.example/banners/1fr.png"", ""linkurl"": ""https://events.example/1/fr"" } } },
		{ ""event_id"": 2, ""start_date"": ""2020-01-01 00:00:00"", ""end_date"": ""2099-01-01 00:00:00"", ""priority"": 2, ""type"": ""banner"",
		  ""repeats"": { ""repeat_count"": ""5"" }, ""config"": { ""default_lang"": ""English"", ""delete"": ""0"", ""disable"": ""0"",
		  ""English"": { ""imgsd"": ""https://eventsys-api.example/banners/2.png"", ""imghd"": ""https://eventsys-api.example/banners/2.png"", ""linkurl"": ""https://events.example/2"" } } },
		{ ""event_id"": 3, ""start_date"": ""2000-01-01 00:00:00"", ""end_date"": ""2001-01-01 00:00:00"", ""priority"": 0, ""type"": ""banner"",
		  ""repeats"": { ""repeat_count"": ""5"" }, ""config"": { ""default_lang"": ""French"", ""delete"": ""0"", ""disable"": ""0"",
		  ""French"": { ""imgsd"": ""https://eventsys-api.example/banners/3.png"", ""imghd"": ""https://eventsys-api.example/banners/3.png"", ""linkurl"": ""https://events.example/3"" } } }
	]";

	// The DC banner on every scene change to LOADING (ratio 0:1).
	const string Settings = @"{ ""cargo"": { ""ads_enable_dc_banner_system"": 1, ""ads_featured_dc_banner_random_ratio"": ""0:1"",
		""ads_show_featured_count_per_sesssion"": 10, ""ads_show_dcbanner_location"": ""2"" } }";

	readonly string dataFolder;

	public EventTests()
	{
		string files = Path.Combine(Path.GetTempPath(), "game-tests-events-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(files);
		File.WriteAllText(Path.Combine(files, "events.json"), Events);
		File.WriteAllText(Path.Combine(files, "settings.json"), Settings);
		Environment.SetEnvironmentVariable("GAME_SERVER_EVENTS", Path.Combine(files, "events.json"));
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", Path.Combine(files, "settings.json"));
		// With French as the device language, event 1's French entry gives the link rather than
		// its default English one.
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "French");
		dataFolder = GameStart.NewDataFolder();
		GameStart.Run();
		// Resets the counter so the assertion counts only the show made inside the test.
		Globals.takeoverShownCount = 0;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_EVENTS", null);
		Environment.SetEnvironmentVariable("MUNERIS_SETTINGS", null);
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
	}

	static string BannerLinkAfterLoading()
	{
		SceneManager.SharedManager.LoadScene(Scenes.LOADING, true);
		// One step starts the scene change; the popup must then appear within 300 frames or the
		// assertion fails.
		EngineLoop.Step();
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("DCBannerPopup") != null, 300));
		return GameObject.Find("DCBannerPopup").GetComponent<DCBannerPopup>().bannerLink;
	}

	[Fact]
	public void TheFirstStartWritesAnEmptySaveListAndTheQueryOneEntryPerEvent()
	{
		EventSystemController events = EventSystemController.GetInstance();
		bool queried = false;
		Action done = () => queried = true;
		EventSystemController.OnQueryCompleted += done;
		try {
			// The first start writes an empty save list at once. When the query completes there is
			// one save per event, the expired event 3 included, and the user data file exists.
			events.start();
			Assert.Empty(ESXMLSerializer.Deserialize<List<EventSave>>("EventSave"));
			Assert.True(EngineLoop.RunUntil(() => queried, 300));
			Assert.Equal(new[] { 1, 2, 3 }, ESXMLSerializer.Deserialize<List<EventSave>>("EventSave").ConvertAll(e => e.event_id));
			Assert.True(File.Exists(LocalSaveConfig.GetSavePath("EventUserData")));

			queried = false;
			// A second start with the files present completes another query, is logged in, and
			// keeps three saves without adding duplicates.
			events.start();
			Assert.True(EngineLoop.RunUntil(() => queried, 300));
			Assert.True(events.isLoggedIn);
			Assert.Equal(3, events.eventSaves.Count);
		} finally {
			// Removes the handler from the static event so it does not outlive this test.
			EventSystemController.OnQueryCompleted -= done;
		}
	}

	[Fact]
	public void TheBannerIsThePreferredRunningEventInTheDeviceLanguageUntilItsShowsAreUsed()
	{
		// Events 1 and 2 are running and 1 is preferred, so its French link comes first. Event 3,
		// though preferred most, is over.
		Assert.Equal("https://events.example/1/fr", BannerLinkAfterLoading());
		Assert.Equal(1, ESXMLSerializer.Deserialize<List<EventSave>>("EventSave").Find(e => e.event_id == 1).shownCount);
		Assert.Equal(1, Globals.takeoverShownCount);

		// Event 1 allows one show, so the next load shows event 2 with its default English link,
		// and event 3's count stays 0.
		Assert.Equal("https://events.example/2", BannerLinkAfterLoading());
		Assert.Equal(1, ESXMLSerializer.Deserialize<List<EventSave>>("EventSave").Find(e => e.event_id == 2).shownCount);
		Assert.Equal(0, ESXMLSerializer.Deserialize<List<EventSave>>("EventSave").Find(e => e.event_id == 3).shownCount);
	}
}
