/*
 * Signs in to Google+ by putting an account as JSON in GOOGLE_PLUS_ACCOUNT, which
 * GooglePlusManager reads, and records every callback in Heard. SaveOfAnotherPlayer makes a second
 * player's save exist on the server, bound to a Google+ id. ExistingSaveOf signs in to such an id
 * to get the save that the error carries, and the Detect popups are then opened with those saves.
 * Waits use GameStart.Until because uploads and server records finish over several frames. Dispose
 * clears the account variable so no sign-in carries into the next test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Google+ sign-in through its bridge stand-in, and the Detect popups restoring saves, against stubs/Server.
public class SocialTests : IDisposable
{
	// What GooglePlusManager tells its callbacks.
	class Heard : GooglePlusManagerCallbackInterface
	{
		public List<string> calls = new List<string>();
		/// <summary>
		/// Set only by the existing-user callback, to the server's save for the account.
		/// </summary>
		public Hashtable existingSave;
		public void OnGooglePlusManagerSignOut(Hashtable errorObj) { calls.Add("SignOut"); }
		public void OnGooglePlusManagerError(Exception e) { calls.Add("Error " + e.Message); }
		public void OnGooglePlusManagerSignIn(string userId) { calls.Add("SignIn " + userId); }
		public void OnGooglePlusManagerSignInCancelled() { calls.Add("SignInCancelled"); }
		public void OnGooglePlusManagerSignInFailed(Hashtable errorObj) { calls.Add("SignInFailed"); }
		public void OnGooglePlusManagerGetFriends(ArrayList friendList) { calls.Add("GetFriends " + friendList.Count); }
		public void OnGooglePlusManagerSharePhoto() { calls.Add("SharePhoto"); }
		public void OnGooglePlusManagerSharePhotoFailed() { calls.Add("SharePhotoFailed"); }
		public void OnGooglePlusManagerNewUserError(Hashtable socialInfo) { calls.Add("NewUserError"); }
		public void OnGooglePlusManagerExistingUserError(Hashtable existingUserInfo) { calls.Add("ExistingUserError"); existingSave = existingUserInfo; }
	}

	public SocialTests()
	{
		GameStart.NewDataFolder();
		GameStart.Run();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GOOGLE_PLUS_ACCOUNT", null);
	}

	static void SignInAs(string id, Heard heard)
	{
		Environment.SetEnvironmentVariable("GOOGLE_PLUS_ACCOUNT", "{\"id\":\"" + id + "\",\"displayName\":\"Amy\",\"friends\":[\"g-friend\"]}");
		GooglePlusManager.SharedManager.SetCallback(heard);
		GooglePlusManager.SharedManager.SignIn();
		// Waits only for the first callback, so later calls are checked through the last entry.
		GameStart.Until(() => heard.calls.Count > 0);
	}

	// Another player's save uploaded to the server and bound to a Google+ id, as that player's game would
	// do it; the main player is put back afterwards.
	static void SaveOfAnotherPlayer(string googleId, int coins, int exp, int dlcVersion)
	{
		Player me = Globals.mainPlayer;
		// A new player with a fixed game id replaces the main player so that the sync uploads that
		// player's save.
		Globals.mainPlayer = new Player(0, new GameID(424242).ID, "Bea", -1, Globals.DEFAULT_purchasedItems, "201", string.Empty, new Skill("3,0,0,0,0"), 0);
		Globals.mainPlayer.Coins = coins;
		Globals.mainPlayer.Exp = exp;
		Globals.currentDLCVersion = dlcVersion;
		SaveLoadManager.SharedManager.ForceSaveAndSyncPlayerData();
		// Reset straight after the save so the version does not carry into the main player's
		// saves.
		Globals.currentDLCVersion = 0;
		GooglePlusManager.SharedManager.ReloadUserId();
		SignInAs(googleId, new Heard());
		string record = GameStart.ServerRecord(Globals.mainPlayer.GameId);
		// The record must name the Google id and hold the coins, which shows that both the bind
		// and the save reached the server.
		GameStart.Until(() => File.Exists(record) && File.ReadAllText(record).Contains(googleId) && File.ReadAllText(record).Contains("\"coins\": " + coins));
		Globals.mainPlayer = me;
		// The sync also saved the other player locally, so saving the restored main player puts it
		// back on disk.
		me.Save();
		GooglePlusManager.SharedManager.ReloadUserId();
	}

	static Hashtable ExistingSaveOf(string googleId)
	{
		Heard heard = new Heard();
		SignInAs(googleId, heard);
		// Signing in to an id bound to another save must fail first with the existing-user error.
		Assert.Equal("ExistingUserError", heard.calls[0]);
		return heard.existingSave;
	}

	[Fact]
	public void AFreshGoogleAccountIsBoundAndAnotherSaveIsReportedAsExisting()
	{
		Heard heard = new Heard();
		SignInAs("g-fresh", heard);
		// A fresh id signs in cleanly, is saved on the player and is written into the server
		// record.
		Assert.Equal(new[] { "SignIn g-fresh" }, heard.calls);
		Assert.Equal("g-fresh", Player.LoadMainPlayer().googlePlusElement.socialId);
		GameStart.Until(() => File.Exists(GameStart.ServerRecord(Globals.mainPlayer.GameId)));
		Assert.Contains("g-fresh", File.ReadAllText(GameStart.ServerRecord(Globals.mainPlayer.GameId)));

		GooglePlusManager.SharedManager.GetFriendsList();
		Assert.Equal("GetFriends 1", heard.calls[heard.calls.Count - 1]);
		// Signing in again does not fetch the friends again.
		GooglePlusManager.SharedManager.SignIn();
		Assert.Equal("SignIn g-fresh", heard.calls[heard.calls.Count - 1]);

		// An account bound to another player's save: the existing-save error carries that save.
		SaveOfAnotherPlayer("g-bea", 1, 0, 0);
		Heard second = new Heard();
		SignInAs("g-bea", second);
		Assert.Equal("ExistingUserError", second.calls[0]);
		Assert.Equal("Bea", ((Hashtable)second.existingSave["playerInfo"])["playerName"]);
	}

	[Fact]
	public void TickOnAnExistingSaveMakesTheMainPlayerThatSave()
	{
		SaveOfAnotherPlayer("g-bea", 777, 120, 0);
		PopupManager.ShowDetectExistingUserPopup(SocialNetwork.Type.GooglePlus, ExistingSaveOf("g-bea"));
		DetectExistingUserPopup popup = GameObject.Find("DetectExistingUserPopup").GetComponent<DetectExistingUserPopup>();
		Assert.Equal("Bea", popup.labelName.Text);
		Assert.Equal(new GameID(424242).ID, popup.labelID.Text);

		popup.TickPressed();
		GameStart.Until(() => GameObject.Find("RestoreProgressPopup") == null);
		Player loaded = Player.LoadMainPlayer();
		Assert.Equal("Bea", loaded.Name);
		Assert.Equal(777, loaded.Coins);
		// Exp 120 is the level 3 threshold, so the restored save shows level 3.
		Assert.Equal(3, loaded.Level);
		Assert.Equal("g-bea", loaded.googlePlusElement.socialId);
		// The server record is bound again to this device's id.
		Assert.Equal(MunerisManager.SharedManager.GetDeviceId(), GameStart.ServerRecordField(loaded.GameId, "deviceId"));
	}

	[Fact]
	public void TickOnASaveOfNewerContentSignsOutAndOffersTheUpgrade()
	{
		SaveOfAnotherPlayer("g-newer", 777, 120, 5);
		PopupManager.ShowDetectExistingUserPopup(SocialNetwork.Type.GooglePlus, ExistingSaveOf("g-newer"));
		DetectExistingUserPopup popup = GameObject.Find("DetectExistingUserPopup").GetComponent<DetectExistingUserPopup>();
		// The save's content version 5 is newer than the 0 set after the upload, so the popup
		// shows the DLC label.
		Assert.True(popup.dlcLabel.activeSelf);

		popup.TickPressed();
		Assert.False(GooglePlusManager.SharedManager.IsSignedIn());
		// Instead of restoring, the popup offers an upgrade to version 5 and leaves the local
		// player unchanged.
		Assert.Equal(5, GameObject.Find("DLCBetweenPopup").GetComponent<DLCBetweenPopup>().toDlcId);
		Assert.NotEqual("Bea", Player.LoadMainPlayer().Name);
	}

	[Fact]
	public void AnotherDevicesSaveIsRestoredAndBoundWithAOrReplacedByTheLocalOneWithB()
	{
		SaveOfAnotherPlayer("g-cara", 555, 0, 0);
		Hashtable serverSave = ExistingSaveOf("g-cara");
		PopupManager.ShowDetectDiffDevicePopup(serverSave);
		DetectDiffDevicePopup popup = GameObject.Find("DetectDiffDevicePopup").GetComponent<DetectDiffDevicePopup>();
		Assert.Equal("Bea", popup.labelAccNameA.Text);
		// Side A shows the server save and side B the local player.
		Assert.Equal("555", popup.labelCoinsA.text);
		Assert.Equal("" + Globals.mainPlayer.Coins, popup.labelCoinsB.text);
		// With neither save chosen, tick does nothing.
		popup.TickPressed();
		EngineLoop.Step();
		Assert.NotNull(GameObject.Find("DetectDiffDevicePopup"));
		Assert.NotEqual(555, Player.LoadMainPlayer().Coins);
		// Choosing A restores the server save locally, after which the server record is bound to
		// this device.
		popup.AccountAToggled();
		popup.TickPressed();
		Assert.Equal(555, Player.LoadMainPlayer().Coins);
		GameStart.Until(() => MunerisManager.SharedManager.GetDeviceId() == GameStart.ServerRecordField(Globals.mainPlayer.GameId, "deviceId"));

		Globals.mainPlayer.Coins = 9;
		PopupManager.ShowDetectDiffDevicePopup(serverSave);
		popup = GameObject.Find("DetectDiffDevicePopup").GetComponent<DetectDiffDevicePopup>();
		// Choosing B uploads the local player, with coins 9, over the server save.
		popup.AccountBToggled();
		popup.TickPressed();
		GameStart.Until(() => File.ReadAllText(GameStart.ServerRecord(Globals.mainPlayer.GameId)).Contains("\"coins\": 9"));
	}

	[Fact]
	public void CrossOnANewAccountSignsOutOfIt()
	{
		Heard heard = new Heard();
		SignInAs("g-new", heard);
		Hashtable profile = new Hashtable { { "socialNetworkId", "g-new" }, { "displayName", "Dee" }, { "profilePicURL", GooglePlusManager.GetProfilePicURL("g-new", 100) } };
		PopupManager.ShowDetectNewUserPopup(SocialNetwork.Type.GooglePlus, profile);
		DetectNewUserPopup popup = GameObject.Find("DetectNewUserPopup").GetComponent<DetectNewUserPopup>();
		Assert.Equal("Dee", popup.labelName.Text);
		// Cross declines the new account, so the game signs out and the SignOut callback fires.
		popup.CrossPressed();
		EngineLoop.Step();
		Assert.False(GooglePlusManager.SharedManager.IsSignedIn());
		Assert.Equal("SignOut", heard.calls[heard.calls.Count - 1]);
		Assert.Null(GameObject.Find("DetectNewUserPopup"));
	}
}
