/*
 * Appears when a social login finds an existing game save on the server. It shows the saved
 * player's name, game id and profile picture for Facebook, Google+ or Twitter, and checks whether
 * the save's content version can be used locally. Tick restores the save through the restore
 * progress popup when the version fits; otherwise, like cross and back, it signs out of Facebook
 * or Google+ and hides. buttonClicked records which button started the sign-out, so the logout
 * callbacks know whether just to hide or to close every popup and ask for a content upgrade.
 * Errors show a social-state popup with a failure message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DetectExistingUserPopup : Popup, FacebookManagerCallbackInterface, GooglePlusManagerCallbackInterface, TwitterManagerCallbackInterface
{
	/// <summary>
	/// None means no sign-out from this popup is pending; every logout and sign-out callback resets
	/// to None after handling.
	/// </summary>
	public enum ButtonState
	{
		None = 0,
		Cross = 1,
		Tick = 2
	}
	
	public SocialNetwork.Type type;
	public Hashtable userInfo;
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelDesc;
	public UISysFontLabel labelName;
	public UISysFontLabel labelID;
	public GameObject profilePicSpriteObj;
	public GameObject profilePicTextureObj;
    public GameObject dlcLabel;

	private ButtonState buttonClicked;
	/// <summary>
	/// Set in Init; false also when userInfo is null or the save has no dlcVersion entry.
	/// </summary>
	private bool isValidToRestore;

	private string socialNetworkId = string.Empty;
	/// <summary>
	/// Stays -1 until a dlcVersion entry is found; it is the version passed to AskForDLCUpgrade.
	/// </summary>
	private int gsDLCVersion = -1;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	private void Init ()
	{
		this.buttonClicked = ButtonState.None;

		if (this.userInfo != null)
		{
			string name = string.Empty;
			string gameId = string.Empty;
			string profilePicURL = string.Empty;
			// Each network stores its id and picture under different keys; Facebook's picture URL
			// is built from the id at 100 by 100, the others read the URL from the record. Any
			// other type leaves name, game id and URL empty.
			if (this.type.Equals (SocialNetwork.Type.Facebook))
			{
				Hashtable fbDict = (Hashtable)this.userInfo["PlayerSocialFB"];
				Hashtable playerDict = (Hashtable)this.userInfo["playerInfo"];
				this.socialNetworkId = "" + fbDict["id"];
				profilePicURL = FacebookManager.GetProfilePicURL (this.socialNetworkId, 100, 100);
				gameId = "" + playerDict["gameId"];
				name = "" + playerDict["playerName"];
			}
			else if (this.type.Equals (SocialNetwork.Type.GooglePlus))
			{
				Hashtable playerDict = (Hashtable)this.userInfo["playerInfo"];
				Hashtable googlePlusDict = (Hashtable)this.userInfo["PlayerSocialGP"];
				this.socialNetworkId = "" + googlePlusDict["socialNetworkId"];
				gameId = "" + playerDict["gameId"];
				name = "" + playerDict["playerName"];
				profilePicURL = "" + googlePlusDict["profilePicURL"];
			}
			else if (this.type.Equals (SocialNetwork.Type.Twitter))
			{
				Hashtable playerDict = (Hashtable)this.userInfo["playerInfo"];
				Hashtable twitterDict = (Hashtable)this.userInfo["PlayerSocialTW"];
				Log.Debug(this.userInfo.toJson().ToString());
				this.socialNetworkId = "" + twitterDict["id"];
				gameId = "" + playerDict["gameId"];
				name = "" + playerDict["playerName"];
				profilePicURL = "" + twitterDict["profile_image_url"];
			}

			this.labelName.Text = name;
			this.labelID.Text = gameId;
			this.labelTitle.Text = Language.Get ("msg_detectExistingSave");
			// The localized text holds line breaks as a backslash followed by n, turned into real
			// newlines here.
			this.labelDesc.Text = Language.Get ("msd_detectExistingSaveDesc").Replace("\\n", "\n");

			// The picture loads in the background after the labels are already set.
			this.StartCoroutine (this.GetFBProfilePic (profilePicURL));
		}
		// check DLC
		this.isValidToRestore = this.IsLocalDLCValid ();
		if (!this.isValidToRestore) {
			Debug.Log ("init DLC version too old");
		}
		if (dlcLabel != null) 
		{
			// The DLC notice is visible only when restore is refused.
			this.dlcLabel.SetActive(!this.isValidToRestore);
		}
	}
	
	/// <summary>
	/// On a download error, or bytes that do not decode, the placeholder sprite stays; a decoded
	/// image replaces it, and LoadImage resizes the texture to the image.
	/// </summary>
	private IEnumerator GetFBProfilePic(string url)
	{
		Log.Debug (url);
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			Texture2D texture = new Texture2D(100, 100);
			if (texture.LoadImage(www.bytes))
			{
				if(this.profilePicSpriteObj != null)
				{
					Destroy(this.profilePicSpriteObj); 
				}

				UITexture uiTextureProfilePic = this.profilePicTextureObj.GetComponent<UITexture>();           
				uiTextureProfilePic.mainTexture = texture;    
			}
		}
		else
		{
			Log.Debug ("Cannot fetch the image from the url");
		}
		www.Dispose();
	}
	
	private bool IsLocalDLCValid()
	{
		if (this.userInfo != null) 
		{
			Hashtable playerMeta = (Hashtable)this.userInfo ["playerMeta"];
			
			// playerMeta is keyed by the strings "0", "1" and so on, read in order up to Count,
			// and the first dlcVersion entry decides. E.g. saved 3 with current 4 gives true,
			// saved 5 with current 4 gives false.
			for (int i=0; i<playerMeta.Count; i++) {
				Hashtable playerMetaDict = (Hashtable)playerMeta ["" + i];
				
				string metaKey = (string)playerMetaDict ["metaKey"];
				if (metaKey.Equals ("dlcVersion")) {
					this.gsDLCVersion = int.Parse ("" + playerMetaDict ["intValue"]);
					if (this.gsDLCVersion <= Globals.currentDLCVersion) {
						return true;
					} else {
						return false;
					}
				}
			}
		}
		return false;
	}

	public override void Show()
	{
		// Init runs before base.Show so the labels and the restore check are ready when the popup
		// appears.
		this.Init ();
		base.Show ();
	}

	public override void OnDestroy ()
	{
		this.buttonClicked = ButtonState.None;
		// ResetSocialState registers with whichever network it signs out of, so all three managers
		// are unregistered here.
		FacebookManager.SharedManager.RemoveCallback(this);
		GooglePlusManager.SharedManager.RemoveCallback(this);
		TwitterManager.SharedManager.RemoveCallback(this);
		base.OnDestroy ();
	}

	public override void SilentHide()
	{
		base.SilentHide ();	
	}

	public override void Hide()
	{
		base.Hide ();
	}

	public override void OnBackPressed()
	{
		// Back behaves exactly like the cross button.
		this.buttonClicked = ButtonState.Cross;
		this.ResetSocialState ();
	}
	
	public void CrossPressed()
	{
		this.buttonClicked = ButtonState.Cross;
		this.ResetSocialState ();
	}
	
	public void TickPressed()
	{
		this.buttonClicked = ButtonState.Tick;
		if (this.isValidToRestore) 
		{
			Debug.Log ("isValidToRestore");
			// On the restore path HideAllPopup closes this popup along with the rest.
			QuestFlags.SetFlag(5, true);
			PopupManager.HideAllPopup();
			PopupManager.ShowRestoreProgressPopup(this.type, this.userInfo, false, true);
		} 
		else 
		{
			// The tick state stays set, so the logout callback closes every popup and asks for a
			// content upgrade.
			this.ResetSocialState();
		}
	}

	private void ResetSocialState()
	{
		Debug.Log ("ResetSocialState");
		// Only Facebook and Google+ are signed out here. For Twitter, or when not signed in, no
		// logout callback comes from this popup, so a tick with a refused restore only hides.
		if (this.type.Equals (SocialNetwork.Type.Facebook))
		{
			if (FacebookManager.SharedManager.IsLoggedIn ())
			{
				FacebookManager.SharedManager.SetCallback(this);
				FacebookManager.SharedManager.Logout();
			}
		}
		else if (this.type.Equals (SocialNetwork.Type.GooglePlus))
		{
			if (GooglePlusManager.SharedManager.IsSignedIn ())
			{
				GooglePlusManager.SharedManager.SetCallback(this);
				GooglePlusManager.SharedManager.SignOut();
			}
		}
		// Hide is called right after the sign-out request, without waiting for its callback.
		this.Hide ();
	}
	
	public void OnFacebookManagerLogout()
	{
		// Cross only hides, while tick closes every popup and, when the save's version is newer
		// than the local one, asks the download manager to upgrade to gsDLCVersion.
		if(this.buttonClicked.Equals(ButtonState.Cross))
		{
			this.Hide ();
		}
		else if(this.buttonClicked.Equals(ButtonState.Tick))
		{
			PopupManager.HideAllPopup();
			if(!this.isValidToRestore)
			{
				Debug.Log ("FB DLC version too old");
				DownloadManager.SharedManager.AskForDLCUpgrade(false, this.gsDLCVersion, 0);
			}
			else
			{
				Debug.Log ("FB DLC version availble");
			}
		}
		// Reset so a later logout that this popup did not start does nothing here.
		this.buttonClicked = ButtonState.None;
	}

	public void OnFacebookManagerError(Exception e)
	{
		// The Facebook error hides this popup before showing the failure; the Google+ and Twitter
		// error handlers show it without hiding.
		this.Hide ();
		// %1 in the localized message is replaced with the network's display name.
		string msg = Language.Get ("login_fail_settings").Replace("%1", "Facebook");
		PopupManager.ShowSocialStatePopup(SocialNetwork.Type.Facebook, msg, true, false);
	}
	
	/// <summary>
	/// The remaining interface callbacks are empty; only logout, sign-out and error matter to this
	/// popup.
	/// </summary>
	public void OnFacebookManagerGetFriends(ArrayList friendList)
	{
		
	}
	
	public void OnFacebookManagerLogin(string userId)
	{
		
	}
	
	public void OnFacebookManagerLoginCancel()
	{
		
	}
	
	public void OnFacebookManagerUploadPhoto()
	{
		
	}

	public void OnFacebookManagerNewUserError(Hashtable userInfo)
	{
		
	}

	public void OnFacebookManagerExistingUserError(Hashtable existingUserInfo)
	{
		
	}

	/// <summary>
	/// Branches the same way as the Facebook logout callback.
	/// </summary>
	public void OnGooglePlusManagerSignOut(Hashtable errorObj)
	{
		if(this.buttonClicked.Equals(ButtonState.Cross))
		{
			this.Hide ();
		}
		else if(this.buttonClicked.Equals(ButtonState.Tick))
		{
			PopupManager.HideAllPopup();
			if(!this.isValidToRestore)
			{
				Debug.Log ("GooglePlus DLC version too old");
				DownloadManager.SharedManager.AskForDLCUpgrade(false, this.gsDLCVersion, 0);
			}
			else
			{
				Debug.Log ("GooglePlus DLC version availble");
			}
		}
		this.buttonClicked = ButtonState.None;
	}
	
	public void OnGooglePlusManagerError(Exception e)
	{
		string msg = Language.Get ("login_fail_settings").Replace("%1", "Google+");
		PopupManager.ShowSocialStatePopup(SocialNetwork.Type.GooglePlus, msg, true, false);
	}
	
	public void OnGooglePlusManagerSignIn(string userId)
	{
	}

	public void OnGooglePlusManagerSignInCancelled()
	{
	}

	public void OnGooglePlusManagerSignInFailed(Hashtable errorObj)
	{
		
	}

	public void OnGooglePlusManagerGetFriends(ArrayList friendList)
	{
		
	}
	
	public void OnGooglePlusManagerSharePhoto()
	{
		
	}
	
	public void OnGooglePlusManagerSharePhotoFailed()
	{
		
	}

	public void OnGooglePlusManagerNewUserError(Hashtable socialInfo)
	{
		
	}

	public void OnGooglePlusManagerExistingUserError(Hashtable existingUserInfo)
	{
		
	}

	public void OnTwitterManagerLogout()
	{
		Log.Debug("DetectEcistingUserPopip: TwitterManager Logout callback");
		Log.Debug("BUtton clicked: " + this.buttonClicked);
		if(this.buttonClicked.Equals(ButtonState.Cross))
		{
			this.Hide();
		}
		else if(this.buttonClicked.Equals(ButtonState.Tick))
		{
			PopupManager.HideAllPopup();
			if(!this.isValidToRestore)
			{
				// As with the other networks, a refused restore asks for the upgrade once every
				// popup is closed.
				DownloadManager.SharedManager.AskForDLCUpgrade(false, this.gsDLCVersion, 0);
			}
		}
		this.buttonClicked = ButtonState.None;
	}
	
	public void OnTwitterManagerError(Exception e)
	{
		string msg = Language.Get ("login_fail_settings").Replace("%1", "Twitter");
		PopupManager.ShowSocialStatePopup(SocialNetwork.Type.Twitter, msg, true, false);
	}
	
	public void OnTwitterManagerGetUserProfile(ArrayList userInfos)
	{
		
	}
	
	public void OnTwitterManagerGetFriendIds(ArrayList friendIds)
	{
		
	}
	
	public void OnTwitterManagerLoginFailed()
	{
		
	}
	
	public void OnTwitterManagerLogin(string userId)
	{
	}
	
	public void OnTwitterManagerUploadPhoto()
	{
		
	}
	
	public void OnTwitterManagerUploadPhotoError(string error)
	{
		
	}

	public void OnTwitterManagerNewUserError(Hashtable socialInfo)
	{
		
	}

	public void OnTwitterManagerExistingUserError(Hashtable existingUserInfo)
	{
		
	}
}
