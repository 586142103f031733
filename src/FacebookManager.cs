using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton for the main player's Facebook account, reporting to its callbacks. Signed
/// in means the main player's facebookElement holds an id.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	private static FacebookManager instance;
	private List<FacebookManagerCallbackInterface> callbackList = new List<FacebookManagerCallbackInterface>();

	public static FacebookManager SharedManager {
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
	/// With 100 and 100 this gives ".../&lt;id&gt;/picture?width=100&amp;height=100".
	/// </summary>
	public static string GetProfilePicURL(string id, int width, int height)
	{
		return "https://graph.facebook.com/" + id + "/picture?width=" + width + "&height=" + height;
	}

	public bool IsLoggedIn()
	{
		return !string.IsNullOrEmpty(Globals.mainPlayer.facebookElement.socialId);
	}

	/// <summary>
	/// Removing first prevents a callback from being registered twice.
	/// </summary>
	public void SetCallback(FacebookManagerCallbackInterface cb)
	{
		callbackList.Remove(cb);
		callbackList.Add(cb);
	}

	public void RemoveCallback(FacebookManagerCallbackInterface cb)
	{
		callbackList.Remove(cb);
	}

	/// <summary>
	/// Forgets the account, saves the player and tells the callbacks.
	/// </summary>
	public void Logout()
	{
		Globals.mainPlayer.facebookElement.socialId = string.Empty;
		Globals.mainPlayer.Save();
		foreach(FacebookManagerCallbackInterface call in callbackList.ToArray()){
			call.OnFacebookManagerLogout();
		}
	}
}
