using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that drives the Facebook bridge and reports results to its callbacks.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	private static FacebookManager instance;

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

	public static string GetProfilePicURL(string id, int width, int height)
	{
		throw new NotImplementedException();
	}

	public bool IsLoggedIn()
	{
		throw new NotImplementedException();
	}

	public void SetCallback(FacebookManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void RemoveCallback(FacebookManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void Logout()
	{
		throw new NotImplementedException();
	}
}
