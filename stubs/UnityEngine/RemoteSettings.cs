// Stand-in for Unity's RemoteSettings (engine service; not rebuilt): no server, every GetX returns its default unless a
// test's own call set the value the server would send; ForceUpdate raises Updated.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static readonly Dictionary<string, object> sent = new Dictionary<string, object>();

        /// <summary>Stand-in only: a test's own call stands for a value the server sent. Cleared by EngineLoop.Reset.</summary>
        public static void SetValueForTest(string key, object value) => sent[key] = value;

        internal static void Clear() => sent.Clear();

        static T Get<T>(string key, T defaultValue) => sent.TryGetValue(key, out var v) ? (T)System.Convert.ChangeType(v, typeof(T)) : defaultValue;

        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        // Nessun server: l'aggiornamento "arriva" subito, senza valori nuovi.
        // Handlers of objects destroyed by an engine reset (a fresh boot in the same process) are dropped.
        public static void ForceUpdate()
        {
            if (Updated == null) return;
            foreach (UpdatedEventHandler handler in Updated.GetInvocationList())
            {
                if (handler.Target is Object o && o == null) { Updated -= handler; continue; }
                handler();
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    }
}
