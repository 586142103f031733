using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that drives the Twitter bridge and reports results to its callbacks.
/// </summary>
public class TwitterManager : MonoBehaviour
{
	private static TwitterManager instance;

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
		throw new NotImplementedException();
	}

	public void SetCallback(TwitterManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void RemoveCallback(TwitterManagerCallbackInterface cb)
	{
		throw new NotImplementedException();
	}

	public void Logout()
	{
		throw new NotImplementedException();
	}
}
