// Stand-in for Unity Ads' Advertisement (plug-in; not rebuilt): the SDK initialises at once, ads are ready once initialised,
// a shown video plays to its end and its resultCallback gets ShowResult.Finished on the next engine frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public class MetaData
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string category { get; private set; }

        public MetaData(string category) { this.category = category; }

        public void Set(string key, object value) { values[key] = value; }

        public object Get(string key) { return values.TryGetValue(key, out object v) ? v : null; }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var kv in values) parts.Add(kv.Key + "=" + kv.Value);
            return category + " {" + string.Join(", ", parts) + "}";
        }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get { return AdsSdk.Live != null && AdsSdk.Live.initialized; } }
        public static bool testMode { get { return AdsSdk.Live != null && AdsSdk.Live.testMode; } }

        public static void Initialize(string gameId, bool testMode = false)
        {
            AdsSdk sdk = AdsSdk.Get();
            sdk.testMode = testMode;
            sdk.initialized = true;
            Debug.Log("[UnityAds] Initialize gameId=" + gameId + " testMode=" + testMode);
        }

        public static void SetMetaData(MetaData metaData)
        {
            Debug.Log("[UnityAds] SetMetaData " + metaData);
        }

        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

        // Il video va fino in fondo; il risultato arriva al frame successivo del motore.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[UnityAds] Show " + (placementId ?? "default") + " -> " + result);
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (callback != null) AdsSdk.Get().pending.Add(() => callback(result));
        }
    }

    // The SDK's state lives on a hidden object kept across scene loads: an engine reset (a fresh boot) starts a fresh SDK.
    internal sealed class AdsSdk : MonoBehaviour
    {
        static AdsSdk live;
        internal bool initialized, testMode;
        internal readonly List<Action> pending = new List<Action>();

        internal static AdsSdk Live { get { return live != null ? live : null; } }

        internal static AdsSdk Get()
        {
            if (live == null)
            {
                var go = new GameObject("UnityAds");
                DontDestroyOnLoad(go);
                live = go.AddComponent<AdsSdk>();
            }
            return live;
        }

        void Update()
        {
            if (pending.Count == 0) return;
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action a in now)
            {
                try { a(); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }
}
