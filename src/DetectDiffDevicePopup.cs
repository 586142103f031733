/*
 * Compares the save stored on the server (column A, read from serverData) with the save on this
 * device (column B, read from the main player) and lets the player keep one. Show fills both
 * columns before the popup appears, so serverData must be set first. The two toggle sprites act as
 * a pair whose state lives only in their sprite names, and TickPressed reads those names to
 * decide. Choosing A closes every popup, opens the restore progress popup with the server data and
 * reports this device's id to the server; choosing B forces a save and sync of the local data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DetectDiffDevicePopup : Popup
{
	public Hashtable serverData;

	public UISysFontLabel labelTitle;
	public UISysFontLabel labelDesc;

	public UISysFontLabel labelLastSyncA;
	public UISysFontLabel labelAccNameA;
	public UILabel labelLevelA;
	public UILabel labelEnergyA;
	public UILabel labelGemsA;
	public UILabel labelCoinsA;
	public UISprite spriteToggleA;

	public UISysFontLabel labelLastSyncB;
	public UISysFontLabel labelAccNameB;
	public UILabel labelLevelB;
	public UILabel labelEnergyB;
	public UILabel labelGemsB;
	public UILabel labelCoinsB;
	public UISprite spriteToggleB;

	private bool isKeepCurrentGameSave = false;

	/// <summary>
	/// Both toggle handlers and TickPressed compare sprite names against these two strings, so the
	/// selection is read back from the sprites themselves.
	/// </summary>
	private string toogleOnSpriteName = "setting_on";
	private string toogleOffSpriteName = "setting_off";

	private void Init ()
	{
		this.InitAccountA ();
		this.InitAccountB ();
	}

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	// Load server save data
	private void InitAccountA()
	{
		// serverData must hold its player record under "playerInfo".
		Hashtable playerDict = (Hashtable)this.serverData ["playerInfo"];
		Log.Debug (playerDict.toJson ());
		//Init data
		int exp = 0;
		int level = 0;
		// get data
		if (playerDict ["exp"] != null) {
			exp = int.Parse (playerDict ["exp"] + "");
			level = Globals.mainPlayer.getLevelByExp (exp);
		}

		// assign data
		this.labelAccNameA.Text = playerDict ["playerName"] + "";
		this.labelLevelA.text = "" + level;
		// Entries are joined as text, so e.g. energy 5 and maxEnergy 30 give "5/30", and a missing
		// maxEnergy gives "5/".
		this.labelEnergyA.text = "" + playerDict ["energy"] + "/" + playerDict["maxEnergy"];
		this.labelGemsA.text = "" + playerDict ["gems"];
		this.labelCoinsA.text = "" + playerDict ["coins"];

		System.DateTime tempDate;
		// Appending "" turns a null entry into an empty string, which fails to parse, so an absent
		// or malformed date leaves the label as it was.
		bool isValidDateTime = System.DateTime.TryParse (playerDict ["lastSyncDate"] + "", out tempDate);
		if (isValidDateTime) 
		{
			// This converts to local time before formatting, e.g.
			// "2014-03-05 09:07:02".
			System.DateTime localDateTime = tempDate.ToLocalTime ();
			string formattedTime = string.Format ("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", localDateTime.Year, localDateTime.Month, localDateTime.Day, localDateTime.Hour, localDateTime.Minute, localDateTime.Second); 
			this.labelLastSyncA.Text =  Language.Get("setting_lastsave") + " " + formattedTime;
		}
	}

	// Load local data
	private void InitAccountB()
	{
		this.labelAccNameB.Text = Globals.mainPlayer.Name;
		this.labelLevelB.text = "" + Globals.mainPlayer.Level;
		this.labelEnergyB.text = "" + Globals.mainPlayer.Energy + "/" + Globals.mainPlayer.MaxEnergy;
		this.labelGemsB.text = "" + Globals.mainPlayer.Gems;
		this.labelCoinsB.text = "" + Globals.mainPlayer.Coins;

		// The local date is shown as the player object gives it, without the local-time formatting
		// used for column A.
		this.labelLastSyncB.Text =  Language.Get("setting_currentsave") + " " + Globals.mainPlayer.LastSyncDate;
	}
	

	public override void Show()
	{
		// Init runs before base.Show so both columns are filled before the popup appears.
		this.Init ();
		base.Show ();	
	}
	
	public override void Hide()
	{
		base.Hide ();
	}
	
	public override void SilentHide()
	{
		base.SilentHide ();	
	}
	
	public override void OnBackPressed()
	{
		base.OnBackPressed ();
	}
	
	public void TickPressed()
	{
		// A is checked first; if neither toggle shows the on sprite, the tick does nothing and the
		// popup stays open.
		if(this.spriteToggleA.spriteName.Equals(this.toogleOnSpriteName))
		{
			PopupManager.HideAllPopup();
			PopupManager.ShowRestoreProgressPopup(SocialNetwork.Type.NONE, this.serverData, false, false);

			// The device id update runs as a coroutine on this popup after the restore popup has
			// been opened.
			this.UpdateGameSaveDeviceId ();
		}
		else if(this.spriteToggleB.spriteName.Equals(this.toogleOnSpriteName))
		{
			// force save
			SaveLoadManager.SharedManager.ForceSaveAndSyncPlayerData ();

			this.Hide();
		}
	}
	
	public void CrossPressed()
	{
		this.Hide ();
	}

	public void AccountAToggled()
	{
		this.spriteToggleA.spriteName = this.toogleOnSpriteName;
		this.spriteToggleB.spriteName = this.toogleOffSpriteName;
	}

	public void AccountBToggled()
	{
		this.spriteToggleB.spriteName = this.toogleOnSpriteName;
		this.spriteToggleA.spriteName = this.toogleOffSpriteName;
	}

	private void UpdateGameSaveDeviceId()
	{
		this.StartCoroutine (this.EnumUpdateGameSaveDeviceId ());
	}

	private IEnumerator EnumUpdateGameSaveDeviceId()
	{
		string deviceId = MunerisManager.SharedManager.GetDeviceId ();
		
		GameID gameId = new GameID(Globals.mainPlayer.GameId);
		
		int playerId = gameId.toInt ();
		
		// The checksum input is the game id text, the numeric player id and the device id joined
		// without separators, e.g. "ABC", 12 and "d1" give "ABC12d1", hashed together with the
		// "UpdateGameSaveDeviceId" name.
		string checkSumData = gameId.ID + playerId + deviceId;
		
		string checkSum = MD5Hash.GetServerCheckSumWithString("UpdateGameSaveDeviceId", checkSumData);
		
		Dictionary<string, string> kvp = new Dictionary<string, string>();
		kvp.Add ("gameId", gameId.ID);
		kvp.Add ("deviceId", deviceId);
		kvp.Add ("checkSum", checkSum);

		string url = Globals.serverAPIURL + "UpdateGameSaveDeviceId.php";

		// Response and NetworkState are read from the shared NetworkManager after this request has
		// finished.
		yield return this.StartCoroutine(NetworkManager.SharedManager.ConnectURL (url, kvp));

		string response = NetworkManager.SharedManager.Response;
		NetworkManager.State state = NetworkManager.SharedManager.NetworkState;

		if(state.Equals(NetworkManager.State.Success) && response != null && !response.Equals(string.Empty))
		{
			Hashtable respHT = (Hashtable)SuperstarFashionMiniJSON.JsonDecode (response);
			// The decoded reply holds its result under key "0", and its "response" field is parsed
			// as a bool that is only logged.
			Hashtable serverResp = (Hashtable)respHT["0"];

			if(serverResp != null)
			{
				bool hasResponse = bool.Parse (""+serverResp["response"]);
				if(hasResponse)
				{
					Log.Debug ("DifferentDeviceDetected Update game device Successfully!!");
				}
				else
				{
					Log.Debug ("DifferentDeviceDetected Cannot update game Device");
				}
			}
		}
	}
}
