// Stand-in for Unity's RemoteSettings (engine service; not rebuilt): no server, every GetX returns its default; ForceUpdate raises Updated.

namespace UnityEngine
{
    public static class RemoteSettings
    {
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

        public static float GetFloat(string key, float defaultValue = 0f) { return defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue = false) { return defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return defaultValue; }
    }
}
