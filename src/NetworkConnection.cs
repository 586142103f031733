/*
 * Rates connectivity by timing one blocking HEAD request to a fixed server and bucketing the
 * elapsed time. Start only logs the result.
 */
using UnityEngine;
using System.Net;
using System.IO;

public class NetworkConnection : MonoBehaviour {
	
	public enum State {
		Fast,
		Normal,
		Slow,
		Offline
	}
	
	private static string ServerURL = "http://prod-server.example";
	
	// seconds
	private static float NormalTime = 2f;
	private static float FastTime = 1f;
	
	// Use this for initialization
	void Start () {
		State state = checkNetworkState();
		if(state == State.Fast){
			Log.Debug("Fast");
		}
		else if(state == State.Normal) {
			Log.Debug("Normal");
		}
		else if(state == State.Slow) {
			Log.Debug("Slow");
		}
		else { 
			Log.Debug("Offline");
		}

	}
	
	public static bool isURLReachable(string url) {
		WebRequest webRequest=WebRequest.Create(url);
		webRequest.Method = "HEAD";
		
		WebResponse webResponse = null;
		
		// Any exception counts as unreachable. The response is closed at once because only its
		// arrival matters.
		try{
			webResponse = webRequest.GetResponse();
			webResponse.Close();
		}catch{
			webResponse = null;
		}
		
		return webResponse == null ? false : true;
	}
	
	public static State checkNetworkState () {
		float dtBeforeConnect = Time.realtimeSinceStartup;
		bool reachable = isURLReachable(ServerURL);
		if(reachable) {
			float dtAfterConnect = Time.realtimeSinceStartup;
			float dtDiff = dtAfterConnect - dtBeforeConnect;
			Log.Debug("Time Diff:" + dtDiff);
			// An elapsed time of 1.5 s exceeds FastTime (1) but not NormalTime (2), so it is
			// Normal; anything over 2 s is Slow.
			if(dtDiff <= FastTime) {
				return State.Fast;
			}
			else if(dtDiff <= NormalTime) {
				return State.Normal;
			}
			else {
				return State.Slow;
			}
		}
		
		return State.Offline;
	}
}
