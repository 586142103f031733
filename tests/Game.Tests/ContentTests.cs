/*
 * Content download tests against a server stub that serves the folder named in
 * GAME_SERVER_CONTENT. The constructor points it at the bundled sample and starts at content
 * version 0, so the sample counts as newer. Offer and OfferEditedSample instead point it at a
 * per-test folder holding edited copies, then wait for the download popup to close. Each test
 * checks that the version, catalogues and saved files changed, or that they stayed at version 0
 * when the content is refused.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Content downloads from stubs/Server through DownloadManager and the content popups.
public class ContentTests : IDisposable
{
	static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "content-sample");
	/// <summary>
	/// A unique folder per test instance, so edited content never mixes between tests.
	/// </summary>
	readonly string contentFolder = Path.Combine(Path.GetTempPath(), "game-tests-content-" + Guid.NewGuid().ToString("N"));

	public ContentTests()
	{
		Directory.CreateDirectory(contentFolder);
		Environment.SetEnvironmentVariable("GAME_SERVER_CONTENT", Sample);
		GameStart.NewDataFolder();
		// Set before the start so that content 1 in the sample is newer than what the game holds.
		Globals.currentDLCVersion = 0;
		GameStart.Run();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_CONTENT", null);
	}

	static DLCBetweenPopup DownloadPopup()
	{
		return GameObject.Find("DLCBetweenPopup").GetComponent<DLCBetweenPopup>();
	}

	// Offers what the content folder holds and waits until the download popup has gone.
	void Offer()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_CONTENT", contentFolder);
		DownloadManager.SharedManager.AskForDLCUpgrade(false, -1, 0);
		GameStart.Until(() => GameObject.Find("DLCBetweenPopup") == null);
	}

	// Offers the sample with one change.
	void OfferEditedSample(Action<JsonNode> edit)
	{
		// Parses the sample's dlc_1.json, lets the test change the tree, and writes it under the
		// same name into the test's folder, so only the edited copy is offered.
		JsonNode content = JsonNode.Parse(File.ReadAllText(Path.Combine(Sample, "dlc_1.json")));
		edit(content);
		File.WriteAllText(Path.Combine(contentFolder, "dlc_1.json"), content.ToJsonString());
		Offer();
	}

	[Fact]
	public void GoOnTheContentQuestDownloadsAndAppliesTheSampleForGood()
	{
		Quest quest = Quests.GetQuest(133);
		Quests.currentQuests = new System.Collections.Generic.List<Quest> { quest };
		PopupManager.ShowQuestPopup();
		// Pressing the quest's green button is what starts the download here, and the download
		// popup is looked up right after.
		GameObject.Find("QuestPopup").GetComponentInChildren<QuestItem>().SendMessage("GreenPressed", null);
		DLCBetweenPopup popup = DownloadPopup();
		GameStart.Until(() => GameObject.Find("DLCCompletePopup") != null);
		// The complete popup appears only after the progress bar and label have reached full.
		Assert.Equal(1f, popup.filledSpriteProgress.fillAmount);
		Assert.Equal("100%", popup.labelProgress.text);
		Assert.Null(GameObject.Find("DLCBetweenPopup"));
		// A download popup that goes before it was shown goes without an error.
		GameObject unshown = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("DLCBetweenPopup"));
		Assert.DoesNotContain("Error", NetworkTests.Logged(() => unshown == null, () => UnityEngine.Object.Destroy(unshown)));

		// After applying, the version is 1, the quest requirement is met, reward 1001 exists and
		// the item's package is saved as item1001.dlc.
		Assert.Equal(1, Globals.currentDLCVersion);
		Assert.True(quest.action.FinishRequirement());
		Assert.Equal(300, Rewards.getReward(1001).coins);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "item1001.dlc")));
		// Ticking the complete popup loads the LOADING scene, which shows after one step.
		GameObject.Find("DLCCompletePopup").GetComponent<DLCCompletePopup>().TickPressed();
		EngineLoop.Step();
		Assert.Equal((int)Scenes.LOADING, Application.loadedLevel);

		// A second start reads the applied content back, so the version, the item's name and its
		// place in shop 1 survive a restart.
		GameStart.Run();
		Assert.Equal(1, Globals.currentDLCVersion);
		Assert.Equal("Sample Top", Items.getItem(1001).itemName);
		Assert.Contains(Items.getItem(1001), Shops.GetShopById(1).items);
		// The girl wears the downloaded top from its package.
		Globals.mainPlayer.wearItem(Items.getItem(1001));
		Assert.NotNull(AvatarTests.NewGirl().transform.Find("TOP").GetComponent<SkinnedMeshRenderer>().sharedMesh);
	}

	[Fact]
	public void WithNothingNewerThePopupSaysTheContentIsTheLatest()
	{
		// An empty folder offers nothing newer. The popup hides its progress, says the content is
		// the latest, and the version stays 0.
		Environment.SetEnvironmentVariable("GAME_SERVER_CONTENT", contentFolder);
		DownloadManager.SharedManager.AskForDLCUpgrade(false, -1, 0);
		DLCBetweenPopup popup = DownloadPopup();
		GameStart.Until(() => !popup.labelProgress.gameObject.activeSelf);
		Assert.Equal(Language.Get("dlc_latestVersion"), popup.descLabel.GetComponent<UISysFontLabel>().Text);
		Assert.False(popup.filledSpriteProgress.transform.parent.gameObject.activeSelf);
		Assert.Equal(0, Globals.currentDLCVersion);
	}

	[Fact]
	public void AContentWhoseShopNamesAnUnknownItemIsNotApplied()
	{
		// Shop 0 in the edited content lists item 99999, which no catalogue holds. The whole
		// content is refused: no complete popup, version 0, no item 1001, and no shop entry for
		// 99999.
		OfferEditedSample(content => content["dlcItems"]["Shops"]["0"]["items"] = "303,99999");
		Assert.Null(GameObject.Find("DLCCompletePopup"));
		Assert.Equal(0, Globals.currentDLCVersion);
		Assert.Null(Items.getItem(1001));
		Assert.DoesNotContain(Shops.GetShopById(1).items, i => i != null && i.itemId == 99999);
	}

	[Fact]
	public void AContentWhosePackageFailsItsHashIsNotAppliedNowOrAtTheNextStart()
	{
		// Replaces the first package's hash value. The refused content is not picked up at the
		// next start either, which Run followed by the asserts shows.
		OfferEditedSample(content => content["dlcItems"]["Packages"]["0"]["hashValue"] = "00000000000000000000000000000000");
		Assert.Null(GameObject.Find("DLCCompletePopup"));
		GameStart.Run();
		Assert.Equal(0, Globals.currentDLCVersion);
		Assert.Null(Items.getItem(1001));
	}

	[Fact]
	public void BothPackagesOfAnItemItsTextureAndABoyfriendsIconAreSavedUnderTheirReadersNames()
	{
		Directory.CreateDirectory(Path.Combine(contentFolder, "packages"));
		// Puts into the folder the package files that the edited content names, so the stub can
		// serve them.
		File.WriteAllBytes(Path.Combine(contentFolder, "packages", "sample-top.unity3d"), new byte[0]);
		File.WriteAllBytes(Path.Combine(contentFolder, "packages", "item1001_b.unity3d"), new byte[0]);
		OfferEditedSample(content => {
			JsonNode item = content["dlcItems"]["Items"]["0"];
			item["texMeta"] = "sample top";
			item["textureURL"] = "http://api.game-server.local/dlc/textures/sample-top.png";
			// A second package for the same item, added both to the item's package list and to the
			// content's package list.
			string alternative = "{\"itemPackageId\": 2, \"platform\": \"android\", \"dlcId\": 1, \"hashValue\": \"d41d8cd98f00b204e9800998ecf8427e\", \"url\": \"http://api.game-server.local/dlc/packages/item1001_b.unity3d\"}";
			item["itemPackages"]["1"] = JsonNode.Parse(alternative);
			content["dlcItems"]["Packages"]["1"] = JsonNode.Parse(alternative);
			content["dlcItems"]["Boyfriends"] = JsonNode.Parse("{\"0\": {\"boyfriendId\": 99, \"boyfriendName\": \"Sam\", \"flirtExp\": 0, \"flirtExpMax\": 10, "
				+ "\"charismaRequired\": 1, \"rewardTimer\": 60, \"meshName\": \"bf99\", \"dlcId\": 1, \"iconURL\": \"http://api.game-server.local/dlc/icons/sam.png\", "
				+ "\"flirtCost\": \"1,2,3\", \"flirtRepeat\": \"1,1,1\", \"instantGiftCost\": \"1,2,3\", \"location\": \"1\", \"rewardIds\": \"1001,1001,1001\", \"rewardClaimed\": \"0,0,0\"}}");
		});
		Assert.Equal(1, Globals.currentDLCVersion);
		// Each file is saved under the name its reader uses: the packages as item1001.dlc and
		// item1001_b.dlc, the texture from its texMeta with the space removed, and the boyfriend's
		// icon as bf_99_icon.png.
		foreach (string file in new[] { "item1001.dlc", "item1001_b.dlc", "sampletop.png", "bf_99_icon.png" })
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, file)), file);
	}

	[Fact]
	public void AnAppUpdateIsAppliedOnlyWhenTheAppHoldsItsScript()
	{
		// Content with isAppUpdate 1 is refused while the app holds no query script for content 2.
		File.WriteAllText(Path.Combine(contentFolder, "dlc_2.json"), "{\"dlcId\": 2, \"dlcVersion\": \"2.0\", \"dlcLevel\": 1, \"isAppUpdate\": 1, \"dlcItems\": {}}");
		Offer();
		Assert.Null(GameObject.Find("DLCCompletePopup"));
		Assert.Equal(0, Globals.currentDLCVersion);

		string scripts = Path.Combine(AppContext.BaseDirectory, "Resources", "DLC Query");
		Directory.CreateDirectory(scripts);
		// Once a script for content 2 exists under Resources, the same offer is applied, and the
		// script sets reward 1's coins to 4242.
		File.WriteAllText(Path.Combine(scripts, "dlc_queryfile_2.txt"), "UPDATE Rewards\nSET coins = 4242\nWHERE rewardId = 1;");
		try {
			DownloadManager.SharedManager.AskForDLCUpgrade(false, -1, 0);
			GameStart.Until(() => GameObject.Find("DLCCompletePopup") != null);
		} finally {
			// The script is deleted even on failure, so other tests find no app update.
			File.Delete(Path.Combine(scripts, "dlc_queryfile_2.txt"));
		}
		Assert.Equal(2, Globals.currentDLCVersion);
		// Rewards is reloaded so the assertion reads what the script wrote.
		Rewards.Load();
		Assert.Equal(4242, Rewards.getReward(1).coins);
	}
}
