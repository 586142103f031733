/*
 * Runs the game's side of the Muneris SDK as a scene-persistent singleton reached through
 * SharedManager. Awake registers one MunerisCallback with the SDK and reports the title-screen
 * event. Start registers the banner zone and, a frame later, reads the Android push id and uploads
 * it. Other code calls this class to query and buy store packages, report app events and PPA
 * milestones, check takeover availability and drive the banner cached in the callback. The
 * callback in turn writes the price table and any new app version back here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Muneris;
using Muneris.VirtualStore;
using Muneris.PushNotification;
using Muneris.BannerAd;
using Muneris.Takeover;
using Muneris.AppEvent;
using Muneris.TextMessaging;
using Muneris.AppVersionCheck;

public class MunerisManager : MonoBehaviour 
{
	/// <summary>
	/// CompletePPA reports each member's name verbatim as an event name, so renaming a member
	/// changes the reported event.
	/// </summary>
	public enum PPA
	{
		PlayOn2ndDay,
		PlayOn3rdDay,
		PlayOn4thDay,
		ConnectToFacebook,
		UploadPhotoToFacebook,
		FinishFirstJobInJobCenter,
		PlaySuperstarRunway,
		BuyAnItemAnyShop,
		DateFirstBF,
		ReachLevel2,
		ReachLevel3,
		Match4CoinsInSuperstarCoins
	}
	
	/// <summary>
	/// LogFlurryEventWithParams sends member names verbatim as event names, so renaming a member
	/// changes what gets reported.
	/// </summary>
	public enum FlurryEvent
	{
		Purchased_Item,
		Closet_Changed_Clothes,
		Current_Level,
		BF_Gift_Receive_Method,
		BF_Flirt_Method,
		BF_Flirt_State,
		Job_State,
		Shop_EnterShop,
		In_App_Purchase_Success,
		In_App_Purchase_Failed,
		In_App_Purchase_Requested,
		In_App_Purchase_Cancelled,
		In_App_Purchase_Unique_User,
		Recover_Energy_Gem_Other,
		Recover_Energy_Gem_BF_Scene,
		Recover_Energy_Gem_DropCoin_Scene,
		Recover_Energy_Gem_Runway_Scene,
		Camera_TakePhoto,
		Connect_SNS,
		Add_Friends,
		Visit_Friends,
		Street_Click_Friends,
		Street_Click_Posters,
		Street_Click_Quest,
		Street_Click_DLC,
		Quest_State,
		Runway_Played_times,
		Runway_Result,
		DropCoin_Payout_ChainLength,
		DropCoin_Fail_ChainLength,
		DropCoin_Total_Count,
		Reset_Game,
		Language_Used,
		DLC_Download,
		DLC_State
	}
	
	/// <summary>
	/// These are event and zone names passed to AppEvents.Report and Takeovers.CheckAvailability.
	/// The offers name is used for both.
	/// </summary>
	private const string enterTitleScreen ="enterTitleScreen";
	private const string featured ="featured";
	private const string offers ="offers";
	private const string adZone ="adZone";
	private const string moreapps ="moreapps";
	private const string customerSupport = "customersupport";
	private const string APP_EVENT_MOVIE_VIDEO = "movie_video_offers";
	private const string APP_EVENT_VIDEO_OFFERS = "video_offers";
	private const string APP_EVENT_DAILY_VIDEO = "daily_video_offers";

	/// <summary>
	/// Replaced wholesale by MunerisCallback.OnProductPackagesQuery with a map from package id to
	/// display price.
	/// </summary>
	public Dictionary<string, string> IapProductDict
	{
		get 
		{
			return iapProductDict;
		}
		set
		{
			iapProductDict = value;
		}
	}
	
	private Muneris.AppVersionCheck.NewAppVersion newAppVersion;
	private MunerisCallback callback;
	private static MunerisManager instance;
	public static MunerisManager SharedManager { get { return instance; } }
	private Dictionary<string, string> iapProductDict = new Dictionary<string, string>();
	
	void  Awake()
	{
		// Only the first instance becomes the singleton and survives scene loads. A later instance
		// skips all of this setup, so the SDK gets only one callback from here.
		if (instance == null)
		{
			instance = this;
			GameObject.DontDestroyOnLoad(gameObject);
			callback = new MunerisCallback();
			Muneris.Muneris.AddCallback(callback);
			Muneris.Takeover.Takeovers.ShowBuiltinUI = true;
			
			Log.Debug("Muneris Manager");
			Log.Debug("Device Id: " + Muneris.Muneris.GetDeviceId());

			EnterTitleScreen();
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		BannerAds.RegisterBannerAd(MunerisManager.adZone, BannerSize.NORMAL);
		// EnumGetPushToken waits until the end of the frame before reading the push id.
		StartCoroutine(EnumGetPushToken());
	}
	
	// Update is called once per frame
	void Update () {}
	
	public void SetNewAppVersion(Muneris.AppVersionCheck.NewAppVersion v) {
		newAppVersion = v;
	}
	
	public NewAppVersion GetNewAppVersion() { 
		return newAppVersion; 
	}
	
	public void TestNewVersion()
	{
		// Calls the static onNewAppVersionAvailable on the named Java bridge class.
		// AndroidJavaClass only works in an Android player.
		AndroidJavaClass test = new AndroidJavaClass("muneris.unity.androidbridge.Test");
		test.CallStatic("onNewAppVersionAvailable");
	}
	
	IEnumerator EnumGetPushToken ()
	{
		yield return new WaitForEndOfFrame();

		GetPushToken();
	}

	void GetPushToken ()
	{
		AndroidJavaClass pushManger = new AndroidJavaClass("muneris.android.pushnotification.PushNotification");
		string registrationId = pushManger.CallStatic<string>("getRegistrationId");
		// The Java class handle is disposed once the id is read. A non-null id takes the same
		// "android" upload path as the Google registration callback.
		pushManger.Dispose();
		if(registrationId != null)
		{	
			Log.Debug("Get Registration ID!!!!!");
			Log.Debug(registrationId);
			Log.Debug("Get Registration ID!!!!!");
			
			MunerisManager.SharedManager.UploadPushToken("android", registrationId, Globals.langCode);
		}
	}
	
	public void UploadPushToken (string type, string token, string lang)
	{
		StartCoroutine(UploadPushTokenToServer(type, token, lang));
	}
	
	IEnumerator UploadPushTokenToServer (string type, string token, string lang) 
	{
		Log.Debug("Uploading push token to Server");
		
		GameID gameId = new GameID(Globals.mainPlayer.GameId);
		int playerId = gameId.toInt();
		
		// The checksum input joins, in this order, the game id, its integer form, the device type,
		// the token and the language. Changing the order or the fields changes the checksum.
		string checkSumData = gameId.ID + playerId + type + token + lang;
		string checkSum = MD5Hash.GetServerCheckSumWithString("UpdatePlayerDevice", checkSumData);
		
		Dictionary<string, string> kvp = new Dictionary<string, string>();
		kvp.Add("gameId", Globals.mainPlayer.GameId);
		kvp.Add("deviceType", type);
		kvp.Add("devicePushId", token);
		kvp.Add("deviceLang", lang);
		kvp.Add("checkSum", checkSum);
		
		string url = Globals.serverAPIURL + "UpdatePlayerDevice.php";
		// Waits for the request to finish before reading Response and NetworkState from
		// NetworkManager.
		yield return StartCoroutine(NetworkManager.SharedManager.ConnectURL(url, kvp));

		string response = NetworkManager.SharedManager.Response;
		NetworkManager.State state = NetworkManager.SharedManager.NetworkState;
		
		if(state.Equals(NetworkManager.State.Success) && response != null && !response.Equals(string.Empty))
		{
			// Treats the first value of the decoded top-level JSON object as a table and parses
			// its "response" key as a bool. Only a true value is logged.
			ArrayList values = new ArrayList(((Hashtable)SuperstarFashionMiniJSON.JsonDecode(response)).Values);
			
			if(values != null)
			{
				bool responseTag = bool.Parse(((Hashtable)values [0])["response"].ToString());
				if(responseTag)
				{
					Log.Debug("Uploaded the Push Token to the Server");
				}
			}
		}
	}
	
	public void QueryProductPackages()
	{
		Debug.Log("Muneris Manager QueryProductPackages");
		// The callback's OnProductPackagesQuery stores the results of this query in
		// IapProductDict.
		VirtualStore.QueryProductPackages(new ProductPackageQuery());
	}
	
	public bool IsMunerisReady()
	{
		return Muneris.Muneris.IsReady;
	}

	public Hashtable GetCargo() { 
		Hashtable cargos = Muneris.Muneris.GetCargo();
		return cargos;
	}
	
	public string GetDeviceId()
    {
        DeviceId deviceId = Muneris.Muneris.Instance.getDeviceId();
        return deviceId.InstallId;
    }
	
	public void MakePurchase(String packageId)
	{
		VirtualStore.Purchase(packageId);
	}
	
	public void RestorePurchase()
	{
		VirtualStore.Restore();
	}
	
	public void EnterTitleScreen()
	{
		AppEvents.Report(enterTitleScreen);
	}
	
	public void ShowFeatured()
	{
		AppEvents.Report(featured);
	}

	public void ShowMovieVideo()
	{
		Debug.Log("MunerisManager ShowMovieVideo");
		AppEvents.Report(APP_EVENT_MOVIE_VIDEO);
	}

	public void ShowVideo()
	{
		Debug.Log("MunerisManager ShowVideo");
		AppEvents.Report(APP_EVENT_VIDEO_OFFERS);
	}
	
	/// <summary>
	/// These getters expose the same event strings that the Show*Video methods report.
	/// </summary>
	public string app_event_daily_video
	{
		get
		{
			return APP_EVENT_DAILY_VIDEO;
		}
	}
	
	public string app_event_movie_video
	{
		get
		{
			return APP_EVENT_MOVIE_VIDEO;
		}
	}
	
	public string app_event_video_offer
	{
		get
		{
			return APP_EVENT_VIDEO_OFFERS;
		}
	}
	
	public void ShowDailyVideo()
	{
		Debug.Log("MunerisManager ShowDailyVideo");
		AppEvents.Report(APP_EVENT_DAILY_VIDEO);
	}

	public bool HasMoreApps()
	{
		// Returns true unconditionally, and so does HasBannersAds.
		return true;
	}
	
	public void ShowMoreApps()
	{
		AppEvents.Report(moreapps);
	}
	
	public bool HasBannersAds()
	{
		return true;
	}
	
	public void ShowBannerAds()
	{	
		
		// A cached response is shown at the top of the screen. Otherwise the ad zone is reported,
		// and a later OnBannerAdLoad fills the cache for the next call.
		if (callback.BannerAdResponse != null) {
			Log.Debug("banner response is HERE!");
			callback.BannerAdResponse.BannerAdView.Show(Muneris.NativeUIView.UIPosition.UP);
		} else {
			Log.Debug("banner response is null...");
			AppEvents.Report(adZone);
		}
	}
	
	public void HideBannerAds()
	{	
		if (callback.BannerAdResponse!=null)
		{
			// Hiding keeps the cached response, so ShowBannerAds can show the same view again.
			callback.BannerAdResponse.BannerAdView.Hide();
		}
	}
	
	/// <summary>
	/// Like the callback's dismiss handler, this clears BannerAdResponse, so ShowBannerAds later
	/// requests a new banner.
	/// </summary>
	public void RemoveBannerAds()
	{
		if (callback.BannerAdResponse!=null)
		{
			callback.BannerAdResponse.BannerAdView.Remove();
			callback.BannerAdResponse = null;
		}
	}
	
	public bool HasOtherOffers()
	{	
		TakeoverEligibilityStatus status = Takeovers.CheckAvailability(offers);
		int? offerCount = status.AvailableCount;
		
		// AvailableCount is nullable, and both null and zero give false. The three video checks
		// below follow the same pattern.
		return offerCount != null ? offerCount > 0 : false;
	}
	
	public bool ShouldShowOfferMenu()
	{
		// Short-circuits, so the offers zone is checked only when there are no video offers.
		bool hasOtherOffer = HasVideoOffers() || HasOtherOffers();
		Debug.Log("shouldShowOfferMenu :" + hasOtherOffer);
		return hasOtherOffer;
	}

	public bool HasVideoOffers()
	{
		TakeoverEligibilityStatus status = Takeovers.CheckAvailability(APP_EVENT_VIDEO_OFFERS);
		int? offerCount = status.AvailableCount;

		return offerCount != null ? offerCount > 0 : false;
	}
	
	public bool HasMovieVideoOffers()
	{
		TakeoverEligibilityStatus status = Takeovers.CheckAvailability(APP_EVENT_MOVIE_VIDEO);
		int? offerCount = status.AvailableCount;

		return offerCount != null ? offerCount > 0 : false;
	}
	
	public bool HasDailyVideoOffers()
	{
		TakeoverEligibilityStatus status = Takeovers.CheckAvailability(APP_EVENT_DAILY_VIDEO);
		int? offerCount = status.AvailableCount;

		return offerCount != null ? offerCount > 0 : false;
	}
	
	public void ShowOffers()
	{
		AppEvents.Report(offers);
	}
	
	public void ShowCustomerSupport() 
	{	
		AppEvents.Report(customerSupport);
	}

	public void CompletePPA(PPA ppa)
	{
		// PPA.ReachLevel2, for example, is reported as the event "ReachLevel2".
		String ppaName = System.Enum.GetName(typeof(PPA), ppa);
		Log.Debug("Completed PPA: " + ppaName);
		
		AppEvents.Report(ppaName);
	}
	
	public void LogFlurryEvent(FlurryEvent e)
	{
		LogFlurryEventWithParams(e, null);
	}
	
	public void LogFlurryEventWithParams(FlurryEvent e, Hashtable param)
	{
		// FlurryEvent.In_App_Purchase_Success becomes the event "In_App_Purchase_Success". A null
		// param reports the bare event; otherwise the table is sent as event parameters.
		String flurryEvent = System.Enum.GetName(typeof(FlurryEvent), e);
		Log.Debug("Log Flurry Event : " + flurryEvent);
		
		if(param != null)
		{
			Log.Debug("Log Flurry Event with params: " + param.toJson());
				
			AppEvents.Report(flurryEvent, param);
		}
		else
		{
			AppEvents.Report(flurryEvent);
		}
	}
}
