using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that posts form values to a URL; after ConnectURL has run, Response and NetworkState hold the outcome.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// Failed: the server could not be reached or refused the request.
	/// </summary>
	public enum State
	{
		Success,
		Failed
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

	/// <summary>
	/// Posts the values as a form; Response holds the answer's text, null when it failed.
	/// </summary>
	public IEnumerator ConnectURL(string url, Dictionary<string, string> kvp)
	{
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> field in kvp){
			form.AddField(field.Key, field.Value);
		}

		WWW www = new WWW(url, form);
		yield return www;

		if(www.error == null){
			this.Response = www.text;
			this.NetworkState = State.Success;
		}else{
			Log.Debug("Connect " + url + " failed: " + www.error);
			this.Response = null;
			this.NetworkState = State.Failed;
		}
	}
}
