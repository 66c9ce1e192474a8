// Stand-in for the GameAnalytics Unity SDK (plug-in; not rebuilt): each event is logged with Debug.Log, nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02)
        {
            Debug.Log("[GameAnalytics] Progression " + status + " " + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
        {
            Debug.Log("[GameAnalytics] Progression " + status + " " + progression01 + ":" + progression02 + " score " + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log("[GameAnalytics] Progression " + status + " " + progression01 + ":" + progression02 + ":" + progression03 + " score " + score);
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("[GameAnalytics] Design " + eventName);
        }
    }
}
