/*
 * Serializable containers for the event system. They hold each event's schedule and priority, its
 * config with banner entries keyed by language name, the banner image and link fields, the saved
 * login credentials and the per-event show counts kept on the device. The constructors create the
 * nested objects so that parsing code can fill their fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventConfigData
{
    public string default_lang;

    public int delete;

    public int disable;

    public Dictionary<String, EventBannerData> eventBannerDatas;

    public EventConfigData()
    {
        eventBannerDatas = new Dictionary<string, EventBannerData>();
    }
}

[System.Serializable]
public class EventData
{
    public int event_id;

    public DateTime start_date;

    public DateTime end_date;

    public DateTime now;

    public int priority;

    public string type;

    public EventConfigData eventConfigData;

    public string repeats;

    public EventData()
    {
        eventConfigData = new EventConfigData();
    }
}

[System.Serializable]
public class EventBannerData
{
    public string language;

    public string linkurl;

    public string imgsd;

    public string imghd;
}

[System.Serializable]
public class EventUserData
{
    public string user_name;

    public string user_passwd;
}

[System.Serializable]
public class EventSave
{
    public int event_id;

    public int shownCount;
}
