// Stand-in for the AppsFlyer SDK, not the service: records and logs each event.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every event tracked, as "name" or "name: value".</summary>
    public static List<string> Events = new List<string>();
    static string devKey, appId;

    public static void setAppsFlyerKey(string key) => devKey = key;
    public static void setAppID(string appleAppId) => appId = appleAppId;

    public static void trackEvent(string eventName, string eventValue)
    {
        string e = string.IsNullOrEmpty(eventValue) ? eventName : eventName + ": " + eventValue;
        Events.Add(e);
        Debug.Log("AppsFlyer event " + e);
    }
}
