/*
 * Scene singleton that logs in to or registers with a remote event service, downloads the list of
 * promotional events and picks one banner to show. start() runs EnumStart, which loads local show
 * counts, then runs registerOrLogin and then fetchEvents, each waiting for the previous step.
 * fetchEvents turns the JSON array into EventData objects and adds a zero-count EventSave for each
 * new event id. loadEventBanner, called separately, chooses an in-window, under-limit event with a
 * usable language and the lowest priority number. loadTexture then downloads its image, raises the
 * count and fires OnEventBannerLoadCompleted. Failures are logged or reported through
 * OnEventBannerLoadFailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class EventSystemController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the instance that survives; GetInstance returns null until an Awake has run.
    /// </summary>
    private static EventSystemController _Instance;

    /// <summary>
    /// Listeners receive the downloaded banner texture and the banner's link URL.
    /// </summary>
    public static event Action<Texture2D, String> OnEventBannerLoadCompleted;

    public static event Action<String> OnEventBannerLoadFailed;

    public static event Action OnLoginCompleted;

    public static event Action OnRegisterCompleted;

    public static event Action OnQueryCompleted;

    public EventUserData eventUserData{ get; set; }

    public List <EventSave> eventSaves{ get; set; }

    public List <EventData> eventDatas{ get; set; }

    /// <summary>
    /// Reset to false at the start of registerOrLogin and set to true only on a 200 login or a 201
    /// registration.
    /// </summary>
    public bool isLoggedIn { get; set; }

    /// <summary>
    /// auth_token and access_id are both copied from the login or registration response.
    /// </summary>
    public String auth_token { get; set; }

    public int access_id { get; set; }

    public String appBundleID ;
 
    public String appVersion ;

    public String apiURLPrefix = "https://tycoon-api.example/dc/tycoon/api.php";

    private void Awake () 
    {
        // FindObjectsOfType also counts this instance, so more than one means another already
        // exists; the whole GameObject is then destroyed and _Instance keeps the earlier one.
        if (GameObject.FindObjectsOfType (typeof(EventSystemController)).Length > 1) 
        {
            Debug.LogWarning ("! More than 1\tEventSystemController. Destroy and return.");
            DestroyImmediate (gameObject);
            return;
        }
        _Instance = this;
    }

    public static EventSystemController GetInstance ()
    {
        return _Instance;
    }

    /// <summary>
    /// Lowercase start is not Unity's Start message, so it has to be called explicitly; nothing
    /// runs before that call.
    /// </summary>
    public void start()
    {
        Debug.Log("Event System Start");
        StartCoroutine(EnumStart());
    }

    /// <summary>
    /// The order matters: eventSaves must exist before fetchEvents appends to it, and fetchEvents
    /// runs whether or not login succeeded.
    /// </summary>
    private IEnumerator EnumStart()
    {
        // get local saves first
        loadEventSaves();

        // then register or log in to the event system
        yield return StartCoroutine (registerOrLogin ());

        // then fetch event
        yield return StartCoroutine (fetchEvents ());
    }

    private IEnumerator registerOrLogin()
    {
        isLoggedIn = false;

        // Credentials saved on the device select the login branch; without them the controller
        // registers a new user.
        if (loadUser ()) 
        {
            Debug.Log ("- Trying to login event system");
            String url = getURL ("user", new string[]{ eventUserData.user_name, eventUserData.user_passwd });

            HTTP.Request request = new HTTP.Request ("GET", url);

            request.Send();

            // Polls once per frame until the request completes.
            while (!request.isDone) 
                yield return new WaitForEndOfFrame();

            if (request.exception != null) 
                Debug.LogWarning ("! Cannot login user: " + request.exception);
            else
            {
                HTTP.Response response = request.response;

                object jsonObject = SuperstarFashionMiniJSON.JsonDecode (response.Text);

                if(jsonObject != null)
                {
                    if(jsonObject is Hashtable)
                    {
                        Hashtable jsonO = jsonObject as Hashtable;

                        // MiniJSON decodes numbers as double, hence the double casts; a missing
                        // http_status key yields null, and unboxing it throws.
                        if((double)jsonO["http_status"] == 200.0)
                        {
                            isLoggedIn = true;

                            auth_token = (string)jsonO["auth_token"];

                            access_id = (int)((double)jsonO["access_id"]);

                            Debug.Log("- Login completed");
                            
                            if(OnLoginCompleted != null)
                                OnLoginCompleted();
                        }
                        else
                        {
                            Debug.LogWarning("! Login error: " + jsonO["http_status"]);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("! Login error: cannot intrepret response: " + response.Text);
                    }
                }
                else
                {
                    Debug.LogWarning("! Login error: cannot intrepret response: " + response.Text);
                }
            }
        } 
        else 
        {
            Debug.Log("- Trying to register to event system");

            // Registration sends an empty WWWForm to getRequestURL; the service itself returns the
            // new user name and password.
            String url = getRequestURL ();

            Debug.Log("url :" + url);

            WWWForm wwwForm = new WWWForm ();

            HTTP.Request request = new HTTP.Request (url, wwwForm);

            request.Send();

            while (!request.isDone) 
                yield return new WaitForEndOfFrame();

            if (request.exception != null) 
                Debug.LogWarning ("! Cannot register user: " + request.exception);
            else
            {
                HTTP.Response response = request.response;

                object jsonObject = SuperstarFashionMiniJSON.JsonDecode (response.Text);

                if(jsonObject != null)
                {
                    if(jsonObject is Hashtable)
                    {
                        Hashtable jsonO = jsonObject as Hashtable;

                        Debug.Log(jsonO["http_status"].GetType());

                        // Registration expects 201 and compares after truncating to int, whereas
                        // login compares the double with 200.0.
                        if( (int)((double)jsonO["http_status"]) == 201)
                        {
                            isLoggedIn = true;

                            Debug.Log("- Registration completed");

                            EventUserData userData = new EventUserData();

                            userData.user_name = (string)jsonO["user_name"];

                            userData.user_passwd = (string)jsonO["user_passwd"];

                            // The credentials are stored and written at once, so the next start
                            // takes the login branch.
                            eventUserData = userData;

                            saveUser ();

                            auth_token = (string)jsonO["auth_token"];

                            access_id = (int)((double)jsonO["access_id"]);
                            
                            if(OnRegisterCompleted != null)
                                OnRegisterCompleted();
                        }
                        else
                        {
                            Debug.LogWarning("! Registration error: " + jsonO["http_status"]);
                        }
                    }
                    else 
                    {
                        Debug.LogWarning("! Registration error: cannot intrepret response: " + response.Text);
                    }
                }
                else 
                {
                    Debug.LogWarning("! Registration error: cannot intrepret response: " + response.Text);
                }
            }
        }
    }

    private void saveUser()
    {
        if (eventUserData == null) 
        {
            Debug.LogWarning ("! Event user is null, cannot save");

            return;
        }

        // Written under the "EventUserData" name, which loadUser checks.
        ESXMLSerializer.Serialize<EventUserData> ("EventUserData", eventUserData);
    }

    private bool loadUser()
    {
        string savePath = LocalSaveConfig.GetSavePath ("EventUserData");

        if (ES2.Exists (savePath, LocalSaveConfig.ES2Config)) 
        {
            eventUserData = ESXMLSerializer.Deserialize<EventUserData> ("EventUserData");

            return true;
        }

        return false;
    }

    private void saveEventSaves()
    {
        if (eventSaves == null) 
        {
            Debug.LogWarning ("! eventSaves is null, cannot save");

            return;
        }

        ESXMLSerializer.Serialize<List<EventSave>> ("EventSave", eventSaves);
    }

    /// <summary>
    /// If no file exists, an empty list is created and written, so eventSaves is non-null after
    /// this call either way.
    /// </summary>
    private List <EventSave> loadEventSaves()
    {
        string savePath = LocalSaveConfig.GetSavePath ("EventSave");

        if (ES2.Exists (savePath, LocalSaveConfig.ES2Config)) 
        {
            eventSaves = ESXMLSerializer.Deserialize<List<EventSave>> ("EventSave");
        } 
        else 
        {
            eventSaves = new List<EventSave> ();

            ESXMLSerializer.Serialize<List<EventSave>> ("EventSave", eventSaves);
        }

        return eventSaves;
    }

    private IEnumerator fetchEvents()
    {
        Debug.Log("- Trying to query events");

        string api_key = "<API_KEY>";

        string api_secret = "<API_SECRET>";

        String url = getFullRequestURL();

        if (url == null || api_key == null || api_secret == null)
        {
            Debug.Log("api_key or api_secret is null !");
            yield break;
        }

        // construct header

        String toBeEncode = api_key + ":" + api_secret;

        // Basic authentication: the "key:secret" string is ASCII-encoded, Base64-encoded and sent
        // after "Basic " in the Authorization header.
        String signature = Convert.ToBase64String(Encoding.ASCII.GetBytes(toBeEncode));

        Dictionary<String, String> headers = new Dictionary<String, String>();
        headers.Add("Authorization", "Basic " + signature);

        WWW www = new WWW(url, null, headers);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("Event query failed: " + www.error);
            yield break;
        }
        
        Debug.Log("- Event query sent");

        Debug.Log("- Event query msg: " + www.text);

        object jsonObject = SuperstarFashionMiniJSON.JsonDecode (www.text);

        // A JSON object in the reply is read as an error message with an "error" field; only a
        // JSON array is treated as the event list.
        if (jsonObject is Hashtable) 
        {
            Hashtable jsonO = jsonObject as Hashtable;

            string error = (string)jsonO ["error"];

            Debug.LogWarning("! Eveny query failed: " + error);
        }
        else if (jsonObject is IList) 
        {
            Debug.Log("- Event query completed");

            // Each successful query replaces the whole event list.
            eventDatas = new List<EventData> ();

            IList jsonO = jsonObject as IList;
            
            foreach (object msg in jsonO) 
            {
                // Each array element is cast to Hashtable; a non-object element throws and ends
                // the coroutine.
                Hashtable m = (Hashtable)msg;
                
                EventData eventData = new EventData ();

                eventData.event_id  = (int)(double)m["event_id"];
                
                // The dates are parsed with DateTime.Parse; "now" comes from the server, so the
                // time window check in loadEventBanner uses the server's time as of this query.
                eventData.start_date = DateTime.Parse((string)m["start_date"]);
                
                eventData.end_date   = DateTime.Parse((string)m["end_date"]);

                eventData.now        = DateTime.Parse((string)m["now"]);

                eventData.priority   = (int)(double)m["priority"];

                eventData.type       = (string)m["type"];

                // repeats stays a string here; loadEventBanner parses it later and treats
                // non-numeric values as a single show.
                eventData.repeats    = (string)((Hashtable)m["repeats"])["repeat_count"];

                eventData.eventConfigData.default_lang = (string)((Hashtable)m["config"])["default_lang"];

                eventData.eventConfigData.delete = Int32.Parse((string)((Hashtable)m["config"])["delete"]);

                eventData.eventConfigData.disable = Int32.Parse((string)((Hashtable)m["config"])["disable"]);

                // Banner entries are found by testing each SystemLanguage name as a config key;
                // for example, a "Japanese" key becomes eventBannerDatas["Japanese"].
                string[] languageNames = Enum.GetNames(typeof(SystemLanguage));

                foreach(string lang in languageNames)
                {
                    if(((Hashtable)m["config"]).Contains(lang))
                    {
                        EventBannerData ebData  = new EventBannerData ();

                        ebData.language = lang;

                        ebData.imgsd         = (string)((Hashtable)((Hashtable)m["config"])[lang])["imgsd"];

                        ebData.imghd         = (string)((Hashtable)((Hashtable)m["config"])[lang])["imghd"];

                        ebData.linkurl       = (string)((Hashtable)((Hashtable)m["config"])[lang])["linkurl"];

                        eventData.eventConfigData.eventBannerDatas.Add(lang, ebData);
                    }
                }

                String defaultLang = eventData.eventConfigData.default_lang;

                // When default_lang is not a SystemLanguage name, its config is read directly so
                // that the default still gets an entry.
                if(!eventData.eventConfigData.eventBannerDatas.ContainsKey(defaultLang))
                {
                    Hashtable config = (Hashtable)((Hashtable)m["config"])[defaultLang];

                    if(config != null)
                    {
                        EventBannerData ebData  = new EventBannerData ();

                        ebData.language = defaultLang;

                        ebData.imgsd         = (string)config["imgsd"];

                        ebData.imghd         = (string)config["imghd"];

                        ebData.linkurl       = (string)config["linkurl"];

                        eventData.eventConfigData.eventBannerDatas.Add(defaultLang, ebData);
                    } 
                    else
                    {
                        Debug.LogWarning("! No default language setting is found from event response");
                    }
                }
                
                eventDatas.Add(eventData);

                // Create eventSave file if not saved
                bool isSaved = false;

                // A linear scan over the saves; each new event is appended with shownCount 0 and
                // written to disk immediately, once per new event.
                if(eventSaves != null)
                {
                    foreach(EventSave eSave in eventSaves)
                    {
                        if(eSave.event_id == eventData.event_id)
                        {
                            isSaved = true;
                        }
                    }
                }

                if(!isSaved)
                {
                    eventSaves.Add(new EventSave
                       {
                            event_id = eventData.event_id,

                            shownCount = 0    
                        });

                    saveEventSaves();
                }
            }

            // Raised only when the reply was an array, after all events and saves are built.
            if(OnQueryCompleted != null)
                OnQueryCompleted();
        } 
        else 
        {
            Debug.LogWarning("! Event query failed: cannot intrepret response: " + www.text);
        }
    }

    /// <summary>
    /// Depends on fetchEvents having filled eventDatas; before that it returns without doing
    /// anything.
    /// </summary>
    public void loadEventBanner()
    {
        if(eventDatas == null)
            return;
            
        Debug.Log("- Seeking event banner to show");

        String bannerLanguage = Application.systemLanguage.ToString();

        EventData   bannerData = null;
        EventSave    bannerSave = null;

        foreach(EventData eData in eventDatas)
        {
            // lang is reset for each event because a fallback to default_lang below may have
            // replaced it.
            String lang = Application.systemLanguage.ToString();

            // check time range
            if(eData.now >= eData.start_date && eData.now <= eData.end_date)
            {
                foreach(EventSave eSave in eventSaves)
                {
                    if(eSave.event_id == eData.event_id)
                    {
                        // check repeatation count
                        int repeatLimit = 0;

                        // For example, repeats "3" allows shownCount 0, 1 and 2; at 3 the break
                        // skips this event. An unparseable value allows a single show.
                        if(int.TryParse(eData.repeats,out repeatLimit))
                        {
                            Debug.Log("eSave.shownCount :" + eSave.shownCount +" repeat:" + repeatLimit);

                            if(eSave.shownCount >= repeatLimit)
                            {
                                break;
                            }
                        }
                        else
                        {
                            if(eSave.shownCount > 0)
                                break;
                        }

                        bool isLanguageSupport = true;

                        // Falls back to the event's default language; if that is missing too, a
                        // failure is reported but the remaining events are still checked.
                        if(!eData.eventConfigData.eventBannerDatas.ContainsKey(lang))
                        {
                            if(eData.eventConfigData.eventBannerDatas.ContainsKey(eData.eventConfigData.default_lang))
                            {
                                lang = eData.eventConfigData.default_lang;
                            }
                            else
                            {
                                isLanguageSupport = false;

                                dispatchFailMsg("Language setting error");
                            }
                        }

                        if(isLanguageSupport)
                        {
                            // compare to selected banner
                            if(bannerData == null || bannerData.priority > eData.priority)
                            {
                                bannerData = eData;

                                bannerSave = eSave;

                                bannerLanguage = lang;
                            }
                        }
                    }
                }
            }
        }

        if(bannerData != null)
            StartCoroutine (loadTexture(bannerSave, bannerData, bannerData.eventConfigData.eventBannerDatas[bannerLanguage].imghd, bannerData.eventConfigData.eventBannerDatas[bannerLanguage].linkurl));
        else 
        {
            Debug.Log("No banner selected!!");
        }
    }

    private IEnumerator loadTexture(EventSave eventSave, EventData eventData, string bannerURL, string bannerLinkTo) 
    {
        Debug.Log ("- Try to load event texture: " + eventSave.event_id);

        WWW loader = new WWW (bannerURL);

        Debug.Log ("- bannerURL " + bannerURL);

        yield return loader;

        if (loader.error != null)  
        {
            // On a download error the show count stays the same and only the failure event fires.
            dispatchFailMsg(loader.error);
        }
        else if (eventSave != null)
        {
            
            Debug.Log ("- Successfully loaded event texture: " + eventSave.event_id);
            
            // increase counter

            eventSave.shownCount++;

            saveEventSaves();

            if (OnEventBannerLoadCompleted != null)
                OnEventBannerLoadCompleted (loader.texture, bannerLinkTo);

        }
        // The loader is disposed on both the error and the success paths.
        loader.Dispose();
    }

    private void dispatchFailMsg(string error)
    {
        Debug.Log ("- Banner loading error: " + error);

        if (OnEventBannerLoadFailed != null)
            OnEventBannerLoadFailed (error);
    }

    #region URL

    private String getRequestURL()
    {
        return "https://eventsys-api.example/v1/events";
    }

    private String getFullRequestURL()
    {
        return "https://eventsys-api.example/v1/events/com.callevo.google.superstarFashionGirl/1.1.0";
    }

    private String getURL(String method, params String[] parameters)
    {
        // For method "user" with parameters "u" and "p" the result is the prefix plus "?user/u/p";
        // the parameters are appended exactly as given.
        String url  = apiURLPrefix + "?" + method;

        if (parameters != null && parameters.Length > 0)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                url = url + "/" + parameters [i];
            }
        }
    
        return url;
    }

    #endregion
}
