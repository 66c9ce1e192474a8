// Stand-in for the AppsFlyer Unity SDK (attribution plug-in; not rebuilt): set-up and events are logged with Debug.Log, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { Debug.Log("[AppsFlyer] key set"); }

    public static void setAppID(string appID) { Debug.Log("[AppsFlyer] app id " + appID); }

    public static void init(string devKey, string callbackObjectName) { Debug.Log("[AppsFlyer] init, callbacks to " + callbackObjectName); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var parts = new List<string>();
        if (eventValues != null) foreach (var kv in eventValues) parts.Add(kv.Key + "=" + kv.Value);
        Debug.Log("[AppsFlyer] " + eventName + " {" + string.Join(", ", parts) + "}");
    }
}
