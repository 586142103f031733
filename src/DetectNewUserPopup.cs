/*
 * Appears when a social login has no save on the server yet. It shows the account's name and
 * picture for Facebook, Google+ or Twitter, with title and description naming that network. Tick
 * sets quest flag 5, closes every popup and opens the restore progress popup with the social
 * profile. Cross and back sign out of the network if signed in, registering as that manager's
 * callback first, and then hide; the logout, sign-out and error callbacks also just hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DetectNewUserPopup : Popup, FacebookManagerCallbackInterface, GooglePlusManagerCallbackInterface, TwitterManagerCallbackInterface
{
	public SocialNetwork.Type type;
	public Hashtable socialInfo;
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelDesc;
	public UISysFontLabel labelName;
	public GameObject profilePicSpriteObj;
	public GameObject profilePicTextureObj;

	/// <summary>
	/// Set in Init and used only to build the Facebook picture URL.
	/// </summary>
	private string socialNetworkId;

	public override void Start()
	{
		this.translateAction = TranslateAction.RIGHT2CENTER;
		base.Start ();
	}

	private void Init ()
	{
		if (this.socialInfo != null)
		{
			string profilePicURL = string.Empty;
			string name = string.Empty;
			string socialName = string.Empty;
			// socialInfo is the social profile itself, so Facebook and Twitter use "id" and
			// "name", and Google+ uses "socialNetworkId" and "displayName". Any other type leaves
			// the texts and the picture URL empty.
			if (this.type.Equals (SocialNetwork.Type.Facebook))
			{
				this.socialNetworkId = "" + this.socialInfo["id"];
				name = "" + this.socialInfo["name"];
				profilePicURL = FacebookManager.GetProfilePicURL (this.socialNetworkId, 100, 100);
				socialName = "Facebook";
			}
			else if (this.type.Equals (SocialNetwork.Type.GooglePlus)) 
			{
				this.socialNetworkId = "" + this.socialInfo["socialNetworkId"];
				name = "" + this.socialInfo["displayName"];
				profilePicURL = "" + this.socialInfo["profilePicURL"];
				socialName = "Google+";
			}
			else if (this.type.Equals (SocialNetwork.Type.Twitter))
			{
				this.socialNetworkId = "" + this.socialInfo["id"];
				name = "" + this.socialInfo["name"];
				profilePicURL = "" + this.socialInfo["profile_image_url"];
				socialName = "Twitter";
			}

			this.labelName.Text = name;
			// %1 is replaced with the network's display name, e.g. "Google+" in both title and
			// description.
			this.labelTitle.Text = Language.Get ("msg_detectNewSave").Replace("%1", socialName);
			this.labelDesc.Text = Language.Get ("msg_detectNewSaveDesc").Replace("%1", socialName);

			this.StartCoroutine (this.GetProfilePic (profilePicURL));
		}
	}

	/// <summary>
	/// On a download error, or bytes that do not decode, the placeholder sprite stays; a decoded
	/// image replaces it, and LoadImage resizes the texture to the image.
	/// </summary>
	private IEnumerator GetProfilePic(string url)
	{
		Log.Debug (url);
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
		{
			Texture2D texture = new Texture2D(100, 100);
			if (texture.LoadImage(www.bytes))
			{
				Destroy(this.profilePicSpriteObj); 

				UITexture uiTextureProfilePic = this.profilePicTextureObj.GetComponent<UITexture>();           
				uiTextureProfilePic.mainTexture = texture;    
			}
		}
		else
		{
			Log.Debug ("Cannot fetch the image from the facebook url");
		}
		www.Dispose();
	}
	
	public override void Show()
	{
		// Init runs before base.Show so the labels are filled before the popup appears.
		this.Init ();
		base.Show ();
	}
	
	public override void OnDestroy ()
	{
		// CrossPressed registers with whichever network it signs out of, so all three managers are
		// unregistered here.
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
		this.CrossPressed ();
	}
	
	public void TickPressed()
	{
		Log.Debug ("DetectNewUserPopup: Tick Clicked");
		QuestFlags.SetFlag(5, true);
		PopupManager.HideAllPopup();
		// The social profile is passed here, where the existing-user popup passes the server's
		// save record.
		PopupManager.ShowRestoreProgressPopup(this.type, this.socialInfo, true, false);
	}
	
	public void CrossPressed()
	{
		// Unlike the existing-user popup, Twitter is signed out here too.
		if (this.type.Equals (SocialNetwork.Type.Facebook))
		{
			if (FacebookManager.SharedManager.IsLoggedIn ())
			{
				// This popup registers just before the logout so it hears the result, but Hide
				// below runs without waiting for it.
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
		else if (this.type.Equals (SocialNetwork.Type.Twitter))
		{
			if (TwitterManager.SharedManager.IsLoggedIn ())
			{
				TwitterManager.SharedManager.SetCallback(this);
				TwitterManager.SharedManager.Logout();
			}
		}
		this.Hide ();
	}

	/// <summary>
	/// Whether the logout succeeds or fails, the popup only hides.
	/// </summary>
	public void OnFacebookManagerLogout()
	{
		this.Hide ();
	}

	public void OnFacebookManagerError(Exception e)
	{
		this.Hide ();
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

	public void OnGooglePlusManagerSignOut(Hashtable errorObj)
	{
		this.Hide ();
	}
	
	public void OnGooglePlusManagerError(Exception e)
	{
		this.Hide ();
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
		this.Hide ();
	}
	
	public void OnTwitterManagerError(Exception e)
	{
		this.Hide ();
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
