// Stand-in for the MoPub Unity plug-in's MoPubManager (ads SDK; not rebuilt): the SDK's static events, raised on a later
// engine frame (as the native SDK's callbacks arrive) from a hidden object kept across scene loads. As on a device, the
// consent status outlives the app (persistentDataPath/MoPubConsent.txt): a launch that sets the same status raises no event.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnSdkInitializedEvent;

    public static event Action<string, float> OnAdLoadedEvent;
    /// <summary>
    /// Nothing in this stub raises the banner failure, click, expand or collapse events, so a
    /// banner load never fails here, whereas the MoPub SDK raises OnAdFailedEvent when a banner
    /// cannot load.
    /// </summary>
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnAdExpandedEvent;
    public static event Action<string> OnAdCollapsedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    /// <summary>
    /// This stub never raises the interstitial failure, click or expiry events, so every requested
    /// interstitial appears to load.
    /// </summary>
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    /// <summary>
    /// This stub never raises the rewarded-video load failure, expiry, click or leaving-application
    /// events. Only RewardedVideoFailedToPlay reports an error.
    /// </summary>
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static event Action OnConsentDialogLoadedEvent;
    public static event Action<string> OnConsentDialogFailedEvent;
    public static event Action OnConsentDialogShownEvent;

    // The SDK's state lives on this hidden object, kept across scene loads: an engine reset (a fresh boot) starts a fresh SDK.
    static MoPubManager instance;
    internal bool sdkInitialized;
    internal MoPubBase.Consent.Status consentStatus = MoPubBase.Consent.Status.Unknown;
    internal readonly HashSet<string> loadedRewardedVideos = new HashSet<string>();
    readonly List<Action> pending = new List<Action>();

    internal static MoPubManager Live { get { return instance != null ? instance : null; } }

    internal static MoPubManager Get()
    {
        if (instance == null)
        {
            var go = new GameObject("MoPubManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MoPubManager>();
            string saved = System.IO.File.Exists(ConsentFile) ? System.IO.File.ReadAllText(ConsentFile).Trim() : "";
            if (Enum.TryParse(saved, out MoPubBase.Consent.Status status)) instance.consentStatus = status;
        }
        return instance;
    }

    internal static string ConsentFile { get { return System.IO.Path.Combine(Application.persistentDataPath, "MoPubConsent.txt"); } }

    // Accoda un callback dell'SDK: parte al prossimo frame del motore.
    static void Post(Action action) { Get().pending.Add(action); }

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

    internal static void SdkInitialized(string adUnitId)
    {
        Post(() => { Get().sdkInitialized = true; OnSdkInitializedEvent?.Invoke(adUnitId); });
    }

    internal static void AdLoaded(string adUnitId, float height) { Post(() => OnAdLoadedEvent?.Invoke(adUnitId, height)); }

    internal static void InterstitialLoaded(string adUnitId) { Post(() => OnInterstitialLoadedEvent?.Invoke(adUnitId)); }

    internal static void InterstitialShownAndDismissed(string adUnitId)
    {
        Post(() => OnInterstitialShownEvent?.Invoke(adUnitId));
        Post(() => OnInterstitialDismissedEvent?.Invoke(adUnitId));
    }

    internal static void RewardedVideoLoaded(string adUnitId)
    {
        Post(() => { Get().loadedRewardedVideos.Add(adUnitId); OnRewardedVideoLoadedEvent?.Invoke(adUnitId); });
    }

    internal static void RewardedVideoFailedToPlay(string adUnitId, string error)
    {
        Post(() => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error));
    }

    // Il video parte e arriva alla fine: shown, premio, chiuso.
    internal static void RewardedVideoPlayed(string adUnitId, MoPubBase.Reward reward)
    {
        Post(() => OnRewardedVideoShownEvent?.Invoke(adUnitId));
        Post(() => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, reward.Label, reward.Amount));
        Post(() => OnRewardedVideoClosedEvent?.Invoke(adUnitId));
    }

    internal static void ConsentDialogLoaded() { Post(() => OnConsentDialogLoadedEvent?.Invoke()); }

    internal static void ConsentDialogShown() { Post(() => OnConsentDialogShownEvent?.Invoke()); }

    internal static void ConsentStatusChanged(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Post(() => OnConsentStatusChangedEvent?.Invoke(oldStatus, newStatus, canCollectPersonalInfo));
    }
}
