using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton for the main player's Twitter account, reporting to its callbacks. Signed
/// in means the main player's twitterElement holds an id.
/// </summary>
public class TwitterManager : MonoBehaviour
{
	private static TwitterManager instance;
	private List<TwitterManagerCallbackInterface> callbackList = new List<TwitterManagerCallbackInterface>();

	public static TwitterManager SharedManager {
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

	public bool IsLoggedIn()
	{
		return !string.IsNullOrEmpty(Globals.mainPlayer.twitterElement.socialId);
	}

	/// <summary>
	/// Removing first prevents a callback from being registered twice.
	/// </summary>
	public void SetCallback(TwitterManagerCallbackInterface cb)
	{
		callbackList.Remove(cb);
		callbackList.Add(cb);
	}

	public void RemoveCallback(TwitterManagerCallbackInterface cb)
	{
		callbackList.Remove(cb);
	}

	/// <summary>
	/// Forgets the account, saves the player and tells the callbacks.
	/// </summary>
	public void Logout()
	{
		Globals.mainPlayer.twitterElement.socialId = string.Empty;
		Globals.mainPlayer.Save();
		foreach(TwitterManagerCallbackInterface call in callbackList.ToArray()){
			call.OnTwitterManagerLogout();
		}
	}
}
