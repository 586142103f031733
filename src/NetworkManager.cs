using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that posts form values to a URL; after ConnectURL has run, Response and NetworkState hold the outcome.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	public enum State
	{
		Success
	}

	private static NetworkManager instance;

	public static NetworkManager SharedManager {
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

	public string Response { get; private set; }

	public State NetworkState { get; private set; }

	public IEnumerator ConnectURL(string url, Dictionary<string, string> kvp)
	{
		throw new NotImplementedException();
	}
}
