// Stand-in for Firebase Analytics (plug-in; not rebuilt): each event is logged with Debug.Log, nothing is sent.
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString() { return Name + "=" + Value; }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterItemId = "item_id";

        /// <summary>
        /// Only logs the flag: events keep being logged after collection is turned off, whereas the
        /// real SDK stops collecting.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("[FirebaseAnalytics] collection enabled: " + enabled);
        }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[FirebaseAnalytics] " + name + " {" + string.Join<Parameter>(", ", parameters ?? new Parameter[0]) + "}");
        }
    }
}
