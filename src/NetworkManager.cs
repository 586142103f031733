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

	/// <summary>
	/// Posts the name, value pairs of fields to the API server's action, signed over the action and
	/// checkSumData as the server checks it; the answer is in Response as for ConnectURL.
	/// </summary>
	public IEnumerator PostToServer(string action, string checkSumData, params string[] fields)
	{
		Dictionary<string, string> kvp = new Dictionary<string, string>();
		for(int i = 0; i < fields.Length; i += 2){
			kvp.Add(fields[i], fields[i + 1]);
		}
		kvp.Add("checkSum", MD5Hash.GetServerCheckSumWithString(action, checkSumData));

		yield return this.StartCoroutine(this.ConnectURL(Globals.serverAPIURL + action + ".php", kvp));
	}
}
