// Stand-in for Unity Analytics (engine service; not rebuilt): each event is logged with Debug.Log, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("[Analytics] CustomEvent " + customEventName);
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// This always returns Ok, whatever the size of the data. Unity's CustomEvent can also
        /// return other results, such as TooManyItems.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] CustomEvent " + customEventName + " " + Describe(eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("[Analytics] Transaction " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }

        static string Describe(IDictionary<string, object> data)
        {
            if (data == null) return "{}";
            var parts = new List<string>();
            foreach (var kv in data) parts.Add(kv.Key + "=" + kv.Value);
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}
