/*
 * Bridges Google+ sign-in, friend lists and photo sharing on Android to the game and keeps the
 * player's linked social id. Requests reach a Java class through static AndroidJavaClass calls;
 * results return through the private onGooglePlus methods, which pass them to every registered
 * callback. currentAction keeps a request interrupted by sign-in. A non-silent sign-in fetches the
 * profile; the profile handler then resumes that request if the id matches the stored one.
 * Otherwise it runs CheckUserAccountWithId, which asks the server about saves for that id before
 * linking it or reporting a conflict. A stored id triggers a silent sign-in at start that skips
 * the profile step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GooglePlusManager : MonoBehaviour
{
	public const string GooglePlusBridgeClass = "com.dratero.unity.google.GooglePlusBridge";
	private enum Action{
		NONE, SilentSignIn, GetFriends, SharePhoto
	};
	/// <summary>
	/// The request to resume after sign-in; reset to NONE once it has run or a silent sign-in
	/// completes.
	/// </summary>
	private Action currentAction;
	/// <summary>
	/// Carries arguments of a pending request across sign-in; only the fileURL key is used.
	/// </summary>
	private Hashtable stack;
	/// <summary>
	/// The linked Google+ id taken from the main player; null or empty means no account is linked,
	/// which drives the server check decisions.
	/// </summary>
	private string userId;
	/// <summary>
	/// Set by SilentSignOut to silence callbacks for the next sign-out result, then cleared by that
	/// result.
	/// </summary>
	private bool isSilentLogout;
	
	private static GooglePlusManager instance;
	/// <summary>
	/// Each result is forwarded to every entry in registration order.
	/// </summary>
	private List<GooglePlusManagerCallbackInterface> callbackList = new List<GooglePlusManagerCallbackInterface>();
	
	public static GooglePlusManager SharedManager {
		get{
			return instance;
		}
	}
	
	void Awake(){
		// Duplicates destroy their whole GameObject; the first reads the saved id once here, and
		// ReloadUserId refreshes it later.
		if(instance == null){
			instance = this;
			stack = new Hashtable();
			currentAction = Action.NONE;
			string googlePlusId = Globals.mainPlayer.googlePlusElement.socialId;
			if(googlePlusId != null && !googlePlusId.Equals(string.Empty)){
				userId = googlePlusId;
			}
			DontDestroyOnLoad(this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
	}
	
	// Use this for initialization
	void Start (){
		// Marking the action SilentSignIn makes onGooglePlusSignIn skip the profile fetch and the
		// server check.
		if(userId != null && !userId.Equals(string.Empty)){
			currentAction = Action.SilentSignIn;
			SilentSignIn();
		}
	}
	
	public void Destroy()
	{
		Destroy(this.gameObject);
	}
	
	public void SetCallback(GooglePlusManagerCallbackInterface c){
		// Removing first keeps one entry per callback and moves a re-registered one to the end of
		// the call order.
		if(callbackList != null && callbackList.Contains(c)){
			callbackList.Remove(c);
		}
		callbackList.Add(c);
	}
	
	public void RemoveCallback(GooglePlusManagerCallbackInterface c){
		if(callbackList != null && callbackList.Contains(c)){
			callbackList.Remove(c);
		}
	}
	
	public void ReloadUserId()
	{
		string googlePlusId = Globals.mainPlayer.googlePlusElement.socialId;
		if(googlePlusId != null && !googlePlusId.Equals(string.Empty)){
			// Unlike Awake, an empty saved id clears userId to null.
			userId = googlePlusId;
		}else{
			userId = null;
		}
	}
	
	/// <summary>
	/// Logs one connect event tagged Google+, then yields once; started only after an id is linked.
	/// </summary>
	private IEnumerator LogFlurryEvent()
	{
		Hashtable param = new Hashtable();
		param["Connect"] = "Google+";
		MunerisManager.SharedManager.LogFlurryEventWithParams(MunerisManager.FlurryEvent.Connect_SNS, param);
		yield return null;
	}
	
	public static string GetProfilePicURL(string googlePlusId, int width)
	{
		// Builds a profile picture address for the id, passing width as the requested size.
		return "https://plus.google.com/s2/photos/profile/" + googlePlusId + "?sz=" + width;
	}
	
	public void SignIn()
	{
		Debug.Log("GooglePlusManager C# sign in");
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		pluginCls.CallStatic("signIn");
	}
	
	public void SignOut()
	{
		Debug.Log("GooglePlusManager C# sign out");
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		pluginCls.CallStatic("signOut");
	}
	
	public bool IsSignedIn()
	{
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		return pluginCls.CallStatic<bool>("isSignedIn");
	}
	
	/// <summary>
	/// Makes the same bridge call as SignIn; the silence comes from currentAction, which the caller
	/// sets, as Start does.
	/// </summary>
	public void SilentSignIn()
	{
		Log.Debug("Silent SignIn");
		SignIn();
	}
	
	public void SilentSignOut()
	{
		Log.Debug("Silent Sign out");
		isSilentLogout = true;
		SignOut();
	}
	
	public void GetProfile()
	{
		Debug.Log("GooglePlusManager C# GetProfile");
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		pluginCls.CallStatic("getProfile");
	}
	
	public void GetFriendsList()
	{
		Debug.Log("GooglePlusManager C# GetFriendsList");
		// Set before the sign-in check so the profile handler can resume it; when already signed
		// in it is cleared right after the bridge call.
		currentAction = Action.GetFriends;
		if(!IsSignedIn()){
			Log.Debug("Not Signed In");
			SignIn();
			return;
		}
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		pluginCls.CallStatic("getFriends");
		currentAction = Action.NONE;
	}
	
	public void SharePhoto(string fileURL)
	{
		currentAction = Action.SharePhoto;
		if(!IsSignedIn()){
			// The URL waits in stack until the profile handler calls SharePhoto again and removes
			// it.
			stack["fileURL"] = fileURL;
			Log.Debug("Not Signed In");
			SignIn();
			return;
		}
		AndroidJavaClass pluginCls = new AndroidJavaClass(GooglePlusBridgeClass);
		pluginCls.CallStatic("sharePhotos",fileURL);
		currentAction = Action.NONE;
	}
	
	private void onGooglePlusSignIn(string userIdJson)
	{
		// userIdJson is not read; for a non-silent sign-in the id comes from the profile fetched
		// next.
		if(currentAction != Action.SilentSignIn){
			GetProfile();
			return;
		}else{
			Log.Debug("Silent SignIn completed");
			currentAction = Action.NONE;
		}
	}
	
	private void onGooglePlusSignInCancelled()
	{
		if(callbackList != null){
			for(int i = 0 ; i < callbackList.Count ; i++) {
				GooglePlusManagerCallbackInterface call = callbackList[i];
				call.OnGooglePlusManagerSignInCancelled();
			}
		}
	}
	
	private void onGooglePlusSignInFailed(string errorJson)
	{
		// The error JSON may decode to null; callbacks then receive null instead of a table.
		Hashtable error = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(errorJson);
		if(error != null){
			Log.Debug("Sign in error!! " + (string)error["description"]);
		}
		
		if(callbackList != null){
			Log.Debug("Num of GooglePlus callback: " + callbackList.Count);
			for(int i = 0 ; i < callbackList.Count ; i++) {
				GooglePlusManagerCallbackInterface call = callbackList[i];
				if(error != null){
					call.OnGooglePlusManagerSignInFailed(error);
				}else{
					call.OnGooglePlusManagerSignInFailed(null);
				}
			}
		}
	}
	
	private void onGooglePlusSignOut(string errorJson)
	{
		Hashtable error = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(errorJson);
		if(error != null){
			Log.Debug("Sign Out error!! " + (string)error["description"]);
		}
		
		// A silent sign-out notifies nobody and resets the flag, so the following sign-out reaches
		// callbacks again.
		if(isSilentLogout == false){
			if(callbackList != null){
				for(int i = 0 ; i < callbackList.Count ; i++) {
					GooglePlusManagerCallbackInterface call = callbackList[i];
					call.OnGooglePlusManagerSignOut(error);
				}
			}
		}else{
			isSilentLogout = false;
		}
	}
	
	private void onGooglePlusGetProfile(string jsonObj)
	{
		Log.Debug(jsonObj);
		Hashtable userInfo = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(jsonObj);
		// Concatenating with an empty string turns a missing id into empty text, which fails the
		// match and goes to the server check.
		string socialNetworkId = string.Empty + userInfo["id"];
		// Matching ids mean this account is already linked: notify sign-in, then replay the
		// pending request, which now finds the user signed in; a SharePhoto started while signed
		// out is replayed with the URL kept in stack.
		if(userId != null && !userId.Equals(string.Empty) && socialNetworkId != null && !socialNetworkId.Equals(string.Empty) && socialNetworkId.Equals(userId)){
			if(callbackList != null){
				for(int i = 0 ; i < callbackList.Count ; i++) {
					GooglePlusManagerCallbackInterface call = callbackList[i];
					call.OnGooglePlusManagerSignIn(userId);
				}
			}
			switch (currentAction) {
			case Action.GetFriends:
				GetFriendsList();
				break;
			case Action.SharePhoto:
				SharePhoto((string)stack["fileURL"]);
				stack.Remove("fileURL");
				break;
			default : break;
			}
		}else{
			// A new or different id needs the server to decide whether it may be linked.
			StartCoroutine(CheckUserAccountWithId(socialNetworkId, userInfo));
		}
		
	}
	
	private void onGooglePlusGetFriends(string jsonObj)
	{
		Log.Debug("GooglePlus jsonObj: " + jsonObj);
		Hashtable userInfo = (Hashtable)SuperstarFashionMiniJSON.JsonDecode(jsonObj);
		// Friends are read from the friendList field and passed on as decoded JSON.
		ArrayList friends = (ArrayList)userInfo["friendList"];
		if(callbackList != null){
			for(int i = 0 ; i < callbackList.Count ; i++) {
				GooglePlusManagerCallbackInterface call = callbackList[i];
				call.OnGooglePlusManagerGetFriends(friends);
			}
		}
	}
	
	private void onGooglePlusSharePhoto()
	{
		if(callbackList != null){
			for(int i = 0 ; i < callbackList.Count ; i++) {
				GooglePlusManagerCallbackInterface call = callbackList[i];
				call.OnGooglePlusManagerSharePhoto();
			}
		}
	}
	
	private void onGooglePlusSharePhotoFailed()
	{
		if(callbackList != null){
			for(int i = 0 ; i < callbackList.Count ; i++) {
				GooglePlusManagerCallbackInterface call = callbackList[i];
				call.OnGooglePlusManagerSharePhotoFailed();
			}
		}
	}
	
	private IEnumerator CheckUserAccountWithId(string socialNetworkId, Hashtable userInfo) 
	{
		// The checksum covers the id and network type under the action name, so it must use the
		// same values as the posted fields.
		string checkSumData = socialNetworkId + "google";
		string checkSum = MD5Hash.GetServerCheckSumWithString("SearchGameSave", checkSumData);
		Dictionary<string, string> kvp =  new Dictionary<string, string>();
		kvp.Add("socialNetworkId", socialNetworkId);
		kvp.Add("socialNetworkType", "google");
		kvp.Add ("checkSum", checkSum);
		string url = Globals.serverAPIURL + "SearchGameSave.php";
		
		yield return StartCoroutine(NetworkManager.SharedManager.ConnectURL (url, kvp));
		string response = NetworkManager.SharedManager.Response;
		NetworkManager.State state = NetworkManager.SharedManager.NetworkState;
		
		// A failed request or empty reply ends here without any callback.
		if (state.Equals(NetworkManager.State.Success) && response != null && !response.Equals(string.Empty)) {
			try{
				Log.Debug("check response " + response);
				// The decoded reply's values are read by position: the first holds the response
				// flag, the second the server's user info.
				ArrayList al = new ArrayList (((Hashtable)SuperstarFashionMiniJSON.JsonDecode (response)).Values);
				bool hasResponse = bool.Parse (((Hashtable)al [0])["response"].ToString ());
				if (hasResponse == true) {
					bool newSave = false;
					bool existingSave = false;
					Hashtable serverUserInfo = (Hashtable)al[1];
					if (serverUserInfo != null && !serverUserInfo.Equals(string.Empty)) {
						// A save exists for this id, so its info gets the Google+ profile under
						// PlayerSocialGP; it conflicts when nothing is linked locally or another
						// id is, and matches when the ids are equal.
						serverUserInfo["PlayerSocialGP"] = userInfo;
						
						if(userId != null && !userId.Equals(string.Empty)){
							if(!socialNetworkId.Equals(userId)){
								existingSave = true;
							}
						}else{
							existingSave = true;
						}
						
					}else{
						// No save exists for this id: a conflict only if another id is already
						// linked locally; with nothing linked it falls through to linking.
						if(userId != null && !userId.Equals(string.Empty)){
							if(!socialNetworkId.Equals(userId)){
								newSave = true;
							}
						}
					}
					
					
					// Examples: stored A, signed in B, server save for B reports an existing user;
					// stored A, B, no save reports a new user; nothing stored and no save links B.
					if(existingSave){
						if(callbackList != null){
							for(int i = 0 ; i < callbackList.Count ; i++) {
								GooglePlusManagerCallbackInterface call = callbackList[i];
								call.OnGooglePlusManagerExistingUserError(serverUserInfo);
							}
						}
					}else if(newSave){
						if(callbackList != null){
							for(int i = 0 ; i < callbackList.Count ; i++) {
								GooglePlusManagerCallbackInterface call = callbackList[i];
								call.OnGooglePlusManagerNewUserError(userInfo);
							}
						}
					}else{
						
						// The server only needs the id when none was linked before; a matching id
						// skips the upload.
						if(userId == null || userId.Equals(string.Empty)){
							StartCoroutine(UploadUserIdToServer(socialNetworkId));
						}
						
						userId = socialNetworkId;
						// The main player keeps the id, so a later start signs in silently with it.
						Globals.mainPlayer.googlePlusElement.socialId = userId;
						Globals.mainPlayer.Save();
						
						if(callbackList != null){
							for(int i = 0 ; i < callbackList.Count ; i++) {
								GooglePlusManagerCallbackInterface call = callbackList[i];
								call.OnGooglePlusManagerSignIn(userId);
							}
						}
						
						StartCoroutine(LogFlurryEvent());
						
						// Resumes a request interrupted by sign-in, as the profile handler does
						// for a known id.
						if(currentAction != Action.NONE){
							switch (currentAction) {
							case Action.GetFriends:
								GetFriendsList();
								break;
							case Action.SharePhoto:
								SharePhoto((string)stack["fileURL"]);
								stack.Remove("fileURL");
								break;
							}
						}
					}
				}
				else {
					Log.Debug ("Error on the response message");
				}
			}catch(System.Exception e){
				// Any parse or cast failure on the reply reaches callbacks as
				// OnGooglePlusManagerError instead of stopping the coroutine.
				if(callbackList != null){
					for(int i = 0 ; i < callbackList.Count ; i++) {
						GooglePlusManagerCallbackInterface call = callbackList[i];
						call.OnGooglePlusManagerError(e);
					}
				}
			}
		}
	}

	private IEnumerator UploadUserIdToServer(string uid)
	{
		Log.Debug("GooglePlus Uploading User Id to Server");
		string socialNetworkType = "google";
		string socialNetworkId = uid;
		GameID gameId = new GameID(Globals.mainPlayer.GameId);
		int playerId = gameId.toInt();
		// Joins the game id, its integer form, network type and social id in that order; the
		// posted fields must carry the same values.
		string checkSumData = gameId.ID + playerId + socialNetworkType + socialNetworkId;
		string checkSum = MD5Hash.GetServerCheckSumWithString("UpdatePlayerSocialFeature", checkSumData);
		Dictionary<string, string> kvp =  new Dictionary<string, string>();
		kvp.Add("gameId", Globals.mainPlayer.GameId);
		kvp.Add("socialNetworkType", socialNetworkType);
		kvp.Add("socialNetworkId", socialNetworkId);
		kvp.Add ("checkSum", checkSum);
		string url = Globals.serverAPIURL + "UpdatePlayerSocialFeature.php";
		
		yield return StartCoroutine(NetworkManager.SharedManager.ConnectURL (url, kvp));
		string response = NetworkManager.SharedManager.Response;
		NetworkManager.State state = NetworkManager.SharedManager.NetworkState;
		
		if (state.Equals(NetworkManager.State.Success) && response != null && !response.Equals(string.Empty)) {
			ArrayList al = new ArrayList (((Hashtable)SuperstarFashionMiniJSON.JsonDecode (response)).Values);
			bool responseTag = bool.Parse (((Hashtable)al [0])["response"].ToString ());
			// Only a true flag is logged; any other reply is ignored.
			if (responseTag == true) {
				Log.Debug ("GooglePlus Uploaded the User to the Server");
			}
		}
	}
}
