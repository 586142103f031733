using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shown while a save is taken over; it closes when done. A new social account keeps the local
/// progress and binds the account to it; otherwise the main player becomes the save it is given.
/// </summary>
public class RestoreProgressPopup : Popup
{
	public SocialNetwork.Type type;
	public Hashtable data;
	/// <summary>
	/// DetectNewUserPopup: data is the account's profile, and the local save is uploaded for it.
	/// </summary>
	public bool isNewAccount;
	/// <summary>
	/// DetectExistingUserPopup: the restored save is bound to this device here, as
	/// DetectDiffDevicePopup does on its own.
	/// </summary>
	public bool bindDevice;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	public override void Show()
	{
		base.Show ();
		this.StartCoroutine(this.Restore());
	}

	private IEnumerator Restore()
	{
		Player player = Globals.mainPlayer;
		GameID gi;
		if(this.isNewAccount)
		{
			string socialId = "" + this.data[this.type.Equals(SocialNetwork.Type.GooglePlus) ? "socialNetworkId" : "id"];
			this.SocialElementOf(this.type).socialId = socialId;
			SaveLoadManager.SharedManager.ForceSaveAndSyncPlayerData();

			gi = new GameID(player.GameId);
			string networkType = this.NetworkTypeOf(this.type);
			yield return this.StartCoroutine(NetworkManager.SharedManager.PostToServer("UpdatePlayerSocialFeature", gi.ID + gi.toInt() + networkType + socialId,
				"gameId", gi.ID, "socialNetworkType", networkType, "socialNetworkId", socialId));
			Log.Debug("Restore UpdatePlayerSocialFeature: " + NetworkManager.SharedManager.Response);
		}
		else
		{
			this.RestoreSave(player);
			player.Save();

			if(this.bindDevice)
			{
				gi = new GameID(player.GameId);
				string deviceId = MunerisManager.SharedManager.GetDeviceId();
				yield return this.StartCoroutine(NetworkManager.SharedManager.PostToServer("UpdateGameSaveDeviceId", gi.ID + gi.toInt() + deviceId,
					"gameId", gi.ID, "deviceId", deviceId));
				Log.Debug("Restore UpdateGameSaveDeviceId: " + NetworkManager.SharedManager.Response);
			}
		}

		GooglePlusManager.SharedManager.ReloadUserId();
		this.Hide ();
	}

	/// <summary>
	/// The save's playerInfo, items, playerMeta and playerSocial, in the shapes Friends.AddFriend
	/// reads, and the id of the account it was found for.
	/// </summary>
	private void RestoreSave(Player player)
	{
		Hashtable info = (Hashtable)this.data["playerInfo"];
		player.GameId = "" + info["gameId"];
		player.Name = "" + info["playerName"];
		player.CurrentBoyfriendId = info["boyfriendId"] == null ? -1 : Convert.ToInt32(info["boyfriendId"]);
		player.Exp = Convert.ToInt32(info["exp"]);
		player.Coins = Convert.ToInt32(info["coins"]);
		player.Gems = Convert.ToInt32(info["gems"]);
		player.Energy = Convert.ToInt32(info["energy"]);
		player.MaxEnergy = Convert.ToInt32(info["maxEnergy"]);
		player.LastSyncDate = "" + info["lastSyncDate"];
		player.owningItems = Items.stringToItemList(info["purchasedItems"] == null ? Globals.DEFAULT_purchasedItems : "" + info["purchasedItems"]);
		player.wearingItems = Items.stringToItemList(info["wearingItems"] == null ? Globals.DEFAULT_wearingItems : "" + info["wearingItems"]);
		if(info["skills"] != null)
		{
			player.getSkill().skill = new Skill("" + info["skills"]).skill;
		}
		player.TitleSkill = Convert.ToInt32(info["skillTitle"]);

		foreach(Hashtable meta in Entries(this.data["playerMeta"]))
		{
			int value = Convert.ToInt32(meta["intValue"]);
			switch("" + meta["metaKey"])
			{
			case "rougeAlpha":
				player.RougeAlpha = value;
				break;
			case "eyeShadowAlpha":
				player.EyeShadowAlpha = value;
				break;
			case "dlcVersion":
				player.PlayerDLCVersion = value;
				break;
			}
		}

		player.facebookElement.socialId = string.Empty;
		player.googlePlusElement.socialId = string.Empty;
		player.twitterElement.socialId = string.Empty;
		foreach(Hashtable social in Entries(this.data["playerSocial"]))
		{
			SocialElement element = this.SocialElementOf("" + social["socialNetworkType"]);
			if(element != null)
			{
				element.socialId = "" + social["socialNetworkId"];
			}
		}
		// The account the save was found for, as the Detect popups read it.
		Hashtable account = (Hashtable)(this.data["PlayerSocialFB"] ?? this.data["PlayerSocialGP"] ?? this.data["PlayerSocialTW"]);
		if(account != null && this.SocialElementOf(this.type) != null)
		{
			this.SocialElementOf(this.type).socialId = "" + (account["socialNetworkId"] ?? account["id"]);
		}
	}

	/// <summary>
	/// The values of a table keyed "0", "1", ...; none for a missing table.
	/// </summary>
	private static List<Hashtable> Entries(object table)
	{
		List<Hashtable> entries = new List<Hashtable>();
		Hashtable keyed = table as Hashtable;
		for(int i = 0; keyed != null && keyed.ContainsKey("" + i); i++)
		{
			entries.Add((Hashtable)keyed["" + i]);
		}
		return entries;
	}

	/// <summary>
	/// The server's name for a network; null for none.
	/// </summary>
	private string NetworkTypeOf(SocialNetwork.Type t)
	{
		switch(t)
		{
		case SocialNetwork.Type.Facebook:
			return "facebook";
		case SocialNetwork.Type.GooglePlus:
			return "google";
		case SocialNetwork.Type.Twitter:
			return "twitter";
		}
		return null;
	}

	private SocialElement SocialElementOf(SocialNetwork.Type t)
	{
		return this.SocialElementOf(this.NetworkTypeOf(t));
	}

	/// <summary>
	/// The main player's account of a network by the server's name for it; null for another name.
	/// </summary>
	private SocialElement SocialElementOf(string networkType)
	{
		switch(networkType)
		{
		case "facebook":
			return Globals.mainPlayer.facebookElement;
		case "google":
			return Globals.mainPlayer.googlePlusElement;
		case "twitter":
			return Globals.mainPlayer.twitterElement;
		}
		return null;
	}
}
