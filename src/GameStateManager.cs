/*
 * Runs as a single persistent object that drives rewarded videos and interstitial takeovers from
 * remote cargo settings. Awake registers one Heyzap listener for all video tags. The listener
 * refetches a tag after its video hides. On a completed view it reports the tag to
 * onVideoWatchedCallback and shows a gem reward read from cargo. CheckToShowinterstitial uses a
 * cargo ratio to choose between a featured takeover and an event banner; both paths share
 * Globals.takeoverShownCount and one per-session limit. The banner path is asynchronous:
 * EventSystemController.start leads to OnQueryCompleted, then loadEventBanner, then
 * OnEventBannerLoadCompleted, which shows the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Heyzap;

public class GameStateManager : MonoBehaviour
{
	/// <summary>
	/// The first two tags also serve as cargo keys for their gem rewards; all three come back
	/// unchanged as adTag in the listener.
	/// </summary>
	public const string APP_EVENT_DAILY_VIDEO = "daily_video_offers";
	public const string APP_EVENT_VIDEO = "video_offers";
	public const string APP_EVENT_MOVIE_VIDEO = "movie_video_offers";
    /// <summary>
    /// Set by the first Awake; later copies remove themselves, so SharedManager returns that first
    /// instance, or null before any Awake has run.
    /// </summary>
    private static GameStateManager instance;
	
	public static GameStateManager SharedManager {
		get{
			return instance;
		}
	}

	public delegate void OnVideoWatchedCallback(string eventName);
	/// <summary>
	/// Static, so listeners can subscribe before the manager exists; it receives the tag after
	/// every completed view, including the movie tag that earns no gems.
	/// </summary>
	public static OnVideoWatchedCallback onVideoWatchedCallback;

	void Awake(){
		// Only the first instance starts the SDK and installs the listener; a second one destroys
		// just this component, leaving its GameObject alive.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
			Debug.Log("Starting heyzap");
			// When cargo is present, a missing key comes back as an empty string rather than null;
			// either way the start call is skipped.
			string publishId = GetCargoStringForKey("heyzap_publishId");
			if(publishId != null && !publishId.Equals(string.Empty)){
				HeyzapAds.start(publishId, 0);
			}else{
				Debug.LogError("Heyzap publishId is not setup in Cargo !!!!");
			}

			// One listener serves every tag, so branches switch on adTag; the adState checks are
			// separate ifs, but one state string can match only one of them.
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
			{
				if ( "show".Equals(adState) ) 
				{
					Debug.Log("Video Show");
				}
				if ( "hide".Equals(adState) ) 
				{
					Debug.Log("Video Hide");
					string tag = adTag;
					if(tag != null){
						switch (tag) {
						case APP_EVENT_VIDEO:
							Debug.Log("Heyzap Fetch next video");
							break;
						case APP_EVENT_DAILY_VIDEO:
							Debug.Log("Heyzap Fetch next daily video");
							break;
						case APP_EVENT_MOVIE_VIDEO:
							Debug.Log("Heyzap Fetch next movie video");
							break;
						default:
							break;
						}
					}
					// Refetching the hidden tag, whatever its value, keeps the next video of that
					// placement loaded; the switch above only logs.
					HZIncentivizedAd.fetch(adTag);

				}
				if ( "click".Equals(adState) ) 
				{
					Debug.Log("Video Click");
				}
				if ( "failed".Equals(adState) ) 
				{
					Debug.Log("Video Failed");
				}
				if ( "available".Equals(adState) ) 
				{
					Debug.Log("Video available");
				}
				if ( "fetch_failed".Equals(adState) ) 
				{
					Debug.Log("Video fetch fail");
				}
				if ( "incentivized_result_complete".Equals(adState) ) 
				{
					Debug.Log("Video incentivized_result_complete");
					// reward stays 0 for the movie tag, a null or unknown tag, or a missing cargo
					// key, so those views show no popup; e.g. daily_video_offers set to 5 in cargo
					// yields a popup granting 5 gems.
					int reward = 0;
					string tag = adTag;
					if(tag != null){
						switch (tag) {
						case APP_EVENT_VIDEO:
							reward = GetCargoIntForKey(APP_EVENT_VIDEO, 0);
							Debug.Log("APP_EVENT_VIDEO Get Reward :" + reward);
							break;
						case APP_EVENT_DAILY_VIDEO:
							reward = GetCargoIntForKey(APP_EVENT_DAILY_VIDEO, 0);
							Debug.Log("APP_EVENT_DAILY_VIDEO Get Reward :" + reward);
							break;
						case APP_EVENT_MOVIE_VIDEO:
							break;
						}
					}

					// The callback fires before the popup and whether or not any gems are granted.
					if(onVideoWatchedCallback != null){
						onVideoWatchedCallback(adTag);
					}

					if(reward != 0){
						Reward r = new Reward (999, -1, 0, 0, 0, 0, string.Empty, new Skill(new int[Skill.skillTypes]));
						r.gems = reward;
						Debug.Log("Video Get Reward :" + reward);
						PopupManager.ShowRewardPopup(r, true);
					}
				}
				if ( "incentivized_result_incomplete".Equals(adState) ) 
				{
					Debug.Log("Video incentivized_result_incomplete");
				}
			};
			HZIncentivizedAd.setDisplayListener(listener);
		}else{
			Destroy(this);
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Subscribed here and removed in OnDestroy, so banner results only reach a live manager.
		EventSystemController.OnQueryCompleted += HandleOnQueryCompleted;
		EventSystemController.OnEventBannerLoadCompleted += HandleOnEventBannerLoadCompleted;
		EventSystemController.OnEventBannerLoadFailed += HandleOnEventBannerLoadFailed;
		// Prefetch all three placements once; after that the hide handler keeps each one
		// refreshed.
		HZIncentivizedAd.fetch(APP_EVENT_VIDEO);
		HZIncentivizedAd.fetch(APP_EVENT_DAILY_VIDEO);
		HZIncentivizedAd.fetch(APP_EVENT_MOVIE_VIDEO);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnDestroy(){
		EventSystemController.OnQueryCompleted -= HandleOnQueryCompleted;
		EventSystemController.OnEventBannerLoadCompleted -= HandleOnEventBannerLoadCompleted;
		EventSystemController.OnEventBannerLoadFailed -= HandleOnEventBannerLoadFailed;
	}

	public bool CheckToShowinterstitial(Scenes s)
	{
		// Returns true whenever ads are allowed, even when the ratio is empty or has no colon and
		// nothing is shown; false only when Globals.canShowAds is off.
		if(Globals.canShowAds){
			bool DCBannerEnable = GetCargoBoolForKey("ads_enable_dc_banner_system", false);
			if(DCBannerEnable){
				string proportionStr = GetCargoStringForKey("ads_featured_dc_banner_random_ratio");
				Debug.Log("proportionStr :" + proportionStr);
				if(proportionStr != null && !proportionStr.Equals(string.Empty)){
					// The ratio holds featured:banner weights. Example: "3:1" gives a total of 4
					// and randNum in 1..4; values 1 to 3 show the takeover and 4 shows the banner,
					// a 75/25 split.
					string[] pro = proportionStr.Split(new char[]{':'});
					if(pro != null && pro.Length > 1){
						int featuredProportion = int.Parse(pro[0]);
						int dcBannerProportion = int.Parse(pro[1]);
						Debug.Log("featuredProportion :" + featuredProportion);
						Debug.Log("dcBannerProportion :" + dcBannerProportion);
						int totalProportion = featuredProportion + dcBannerProportion;
						int randNum = Random.Range(1, totalProportion + 1);
						Debug.Log("randNum :" + randNum);
						if(randNum > 0 && randNum <= featuredProportion){
							ShowInterstitial(s);
						}else{
							ShowDCBanner(s);
						}
					}
				}
			}else{
				ShowInterstitial(s);
			}
			return true;
		}
		return false;
	}

	private void ShowInterstitial(Scenes s)
	{
		Debug.Log("ShowInterstitial");
		// -1 means no per-session cap; banners read the same key and bump the same counter, so
		// with a limit of 2 any two takeovers of either kind stop both.
		int showLimit = GetCargoIntForKey("ads_show_featured_count_per_sesssion", -1);
		string validScenes = GetCargoStringForKey("ads_show_featured_location");
		bool showFeatured = s.Equals(Scenes.LOADING);
		if(validScenes != null && !validScenes.Equals(string.Empty)){
			// Locations are scene enum values written as decimal numbers and separated by commas,
			// compared as untrimmed strings; "0,4" matches a scene whose value is 4. LOADING
			// qualifies even when absent from the list.
			List<string> scenes = new List<string>(validScenes.Split(new char[]{',' }));
			if(scenes.Contains("" + (int)s)){
				showFeatured = true;
			}
		}else{
			if(s.Equals(Scenes.LOADING))
				showFeatured = true;
		}

		if(showFeatured)
		{
			if(showLimit == -1 || Globals.takeoverShownCount < showLimit)
			{
				MunerisManager.SharedManager.ShowFeatured();
				Globals.takeoverShownCount++;
			}
		}
	}

	private void ShowDCBanner(Scenes s)
	{
		Debug.Log("ShowDCBanner");
		int showLimit = GetCargoIntForKey("ads_show_featured_count_per_sesssion", -1);
		string validScenes = GetCargoStringForKey("ads_show_dcbanner_location");
		// Unlike the takeover, LOADING qualifies here only when no location list is set.
		bool showBanner = false;
		if(validScenes != null && !validScenes.Equals(string.Empty)){
			List<string> scenes = new List<string>(validScenes.Split(new char[]{',' }));
			if(scenes.Contains("" + (int)s)){
				showBanner = true;
			}
		}else{
			if(s.Equals(Scenes.LOADING))
				showBanner = true;
		}

		if(showBanner)
		{
			if(showLimit == -1 || Globals.takeoverShownCount < showLimit)
			{
				// The controller gets bundle id and version before start; the banner itself
				// arrives later through the handlers below, so the counter grows even if loading
				// then fails.
				EventSystemController.GetInstance().appBundleID = Globals.packageName;
				string appVersion = UtilsHelper.GetAppVersionFromBundleVersion(Globals.bundleVersion);  
				EventSystemController.GetInstance().appVersion = appVersion;
				EventSystemController.GetInstance().start();
				Globals.takeoverShownCount++;
			}
		}
	}

	public void HandleOnEventBannerLoadCompleted(Texture2D texture, string bannerLink)
	{
		// A null texture shows nothing; load failures arrive separately through
		// HandleOnEventBannerLoadFailed.
		if(texture != null){
			Debug.Log("Banner loaded!!");
			PopupManager.ShowDCBannerPopup(bannerLink, texture, true);
		}
	}

	public void HandleOnEventBannerLoadFailed(string error)
	{
		Debug.Log("Load banner failed! The error is: " + error);
	}

	public void HandleOnQueryCompleted()
	{
		Log.Debug("Handle On Query Completeted!!!");
		// Second step of the banner chain: once the query is done, request the banner image.
		EventSystemController.GetInstance().loadEventBanner();
	}

	public object GetCargoValueForKey(string key)
	{
		// Null when cargo is unavailable or the key is absent, since a Hashtable lookup of a
		// missing key gives null rather than throwing.
		object result = null;
		Hashtable cargo = MunerisManager.SharedManager.GetCargo();
		if(cargo != null){
			try{
				result = cargo[key];
			}catch(System.Exception e){
				Debug.Log("Cargo didnt contain the key: " + key);
				Debug.Log("Exception: " + e.ToString());
			}
		}
		return result;
	}

	public int GetCargoIntForKey(string key, int defaultValue)
	{
		// The default survives only when cargo is null or conversion throws, as for non-numeric
		// text; a missing key converts null to 0.
		int result = defaultValue;
		Hashtable cargo = MunerisManager.SharedManager.GetCargo();
		if(cargo != null){
			try{
				result = System.Convert.ToInt32(cargo[key]);
			}catch(System.Exception e){
				Debug.Log("Cargo didnt contain the key: " + key);
				Debug.Log("Exception: " + e.ToString());
			}
		}
		return result;
	}

	public string GetCargoStringForKey(string key)
	{
		string result = null;
		Hashtable cargo = MunerisManager.SharedManager.GetCargo();
		if(cargo != null){
			try{
				result = string.Empty + cargo[key];
			}catch(System.Exception e){
				Debug.Log("Cargo didnt contain the key: " + key);
				Debug.Log("Exception: " + e.ToString());
			}
		}
		return result;
	}

	public bool GetCargoBoolForKey(string key, bool defaultValue)
	{
		// Stored as an integer, where any nonzero value is true; the default travels as 1 or 0,
		// but a missing key still reads 0 and so returns false.
		return System.Convert.ToBoolean(GetCargoIntForKey(key, System.Convert.ToInt32(defaultValue)));
	}

	public float GetCargoFloatForKey(string key, float defaultValue)
	{
		// A missing key parses an empty string, which throws and returns the default; "1.5"
		// returns 1.5.
		float result = defaultValue;
		Hashtable cargo = MunerisManager.SharedManager.GetCargo();
		if(cargo != null){
			try{
				result = float.Parse(string.Empty + cargo[key]);
			}catch(System.Exception e){
				Debug.Log("Cargo didnt contain the key: " + key);
				Debug.Log("Exception: " + e.ToString());
			}
		}
		return result;
	}
}
