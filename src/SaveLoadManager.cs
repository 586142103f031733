using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Persistent singleton that saves the player's data and syncs it with the server.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
	private static SaveLoadManager instance;

	public static SaveLoadManager SharedManager {
		get{
			return instance;
		}
	}

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Saves the main player, stamped with the sync time, and uploads the save for its game id
	/// from this device.
	/// </summary>
	public void ForceSaveAndSyncPlayerData()
	{
		Globals.mainPlayer.LastSyncDate = DateTime.UtcNow.ToString("o");
		Globals.mainPlayer.Save();
		StartCoroutine(UploadGameSave());
	}

	private IEnumerator UploadGameSave()
	{
		GameID gi = new GameID(Globals.mainPlayer.GameId);
		string deviceId = MunerisManager.SharedManager.GetDeviceId();
		string gameSave = GetGameSave(Globals.mainPlayer).toJson();

		// The checksum covers the game id, its integer form, the device id and the save, in that
		// order, as the server builds it.
		yield return StartCoroutine(NetworkManager.SharedManager.PostToServer("UpdateGameSave", gi.ID + gi.toInt() + deviceId + gameSave,
			"gameId", gi.ID, "deviceId", deviceId, "gameSave", gameSave));

		string response = NetworkManager.SharedManager.Response;
		if(NetworkManager.SharedManager.NetworkState.Equals(NetworkManager.State.Success) && response != null && !response.Equals(string.Empty))
		{
			Hashtable serverResp = (Hashtable)((Hashtable)SuperstarFashionMiniJSON.JsonDecode(response))["0"];
			if(bool.Parse("" + serverResp["response"]))
			{
				Log.Debug("Uploaded the game save to the Server");
			}
		}
	}

	/// <summary>
	/// The save as the server keeps it and the Detect popups and Friends read it: playerInfo,
	/// playerMeta and playerSocial, the last two keyed "0", "1", ..., with meta values as text.
	/// </summary>
	private static Hashtable GetGameSave(Player player)
	{
		Hashtable playerInfo = new Hashtable();
		playerInfo["playerId"] = new GameID(player.GameId).toInt();
		playerInfo["gameId"] = player.GameId;
		playerInfo["playerName"] = player.Name;
		playerInfo["boyfriendId"] = player.CurrentBoyfriendId;
		playerInfo["exp"] = player.Exp;
		playerInfo["coins"] = player.Coins;
		playerInfo["gems"] = player.Gems;
		playerInfo["energy"] = player.Energy;
		playerInfo["maxEnergy"] = player.MaxEnergy;
		playerInfo["lastSyncDate"] = player.LastSyncDate;
		playerInfo["purchasedItems"] = Items.itemListToString(player.owningItems);
		playerInfo["wearingItems"] = Items.itemListToString(player.wearingItems);
		playerInfo["skills"] = Skill.GetSkillAsString(player.getSkill());
		playerInfo["skillTitle"] = player.TitleSkill;
		playerInfo["profilePicURL"] = player.ProfilePicURL;

		Hashtable playerMeta = new Hashtable();
		playerMeta["0"] = Meta("rougeAlpha", player.RougeAlpha);
		playerMeta["1"] = Meta("eyeShadowAlpha", player.EyeShadowAlpha);
		playerMeta["2"] = Meta("dlcVersion", Globals.currentDLCVersion);

		Hashtable playerSocial = new Hashtable();
		string[] types = { "facebook", "google", "twitter" };
		SocialElement[] socials = { player.facebookElement, player.googlePlusElement, player.twitterElement };
		for(int i = 0; i < socials.Length; i++)
		{
			if(!string.IsNullOrEmpty(socials[i].socialId))
			{
				Hashtable social = new Hashtable();
				social["socialNetworkId"] = socials[i].socialId;
				social["socialNetworkType"] = types[i];
				playerSocial["" + playerSocial.Count] = social;
			}
		}

		Hashtable save = new Hashtable();
		save["playerInfo"] = playerInfo;
		save["playerMeta"] = playerMeta;
		save["playerSocial"] = playerSocial;
		return save;
	}

	private static Hashtable Meta(string key, int value)
	{
		Hashtable meta = new Hashtable();
		meta["metaKey"] = key;
		meta["intValue"] = "" + value;
		return meta;
	}
}
