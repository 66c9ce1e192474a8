// Stand-in for the MoPub Unity plug-in's MoPubAndroid (ads SDK; not rebuilt): the SDK initialises, ads load, a shown
// rewarded video plays to its end, banners log; each callback reaches MoPubManager's events on a later engine frame.
using System.Collections.Generic;
using UnityEngine;

public static class MoPubAndroid
{
    public static bool IsSdkInitialized { get { return MoPubManager.Live != null && MoPubManager.Live.sdkInitialized; } }

    public static void InitializeSdk(MoPubBase.SdkConfiguration sdkConfiguration)
    {
        // Initialisation always succeeds, and only the ad unit id is read from the configuration.
        string adUnitId = sdkConfiguration != null ? sdkConfiguration.AdUnitId : null;
        Debug.Log("[MoPub] InitializeSdk " + adUnitId);
        MoPubManager.SdkInitialized(adUnitId);
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { Debug.Log("[MoPub] LoadInterstitialPlugins " + adUnitIds.Length); }
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { Debug.Log("[MoPub] LoadBannerPlugins " + adUnitIds.Length); }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { Debug.Log("[MoPub] LoadRewardedVideoPlugins " + adUnitIds.Length); }

    // Banner: nessuna grafica, solo log; il caricamento riesce.
    public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
    {
        Debug.Log("[MoPub] CreateBanner " + adUnitId + " at " + position);
        MoPubManager.AdLoaded(adUnitId, 50f);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow) { Debug.Log("[MoPub] ShowBanner " + adUnitId + " " + shouldShow); }
    public static void DestroyBanner(string adUnitId) { Debug.Log("[MoPub] DestroyBanner " + adUnitId); }

    /// <summary>
    /// Both keyword arguments are ignored and every request loads at once, where the SDK passes
    /// them on for targeting and a request can go unfilled.
    /// </summary>
    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        Debug.Log("[MoPub] RequestInterstitialAd " + adUnitId);
        MoPubManager.InterstitialLoaded(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        Debug.Log("[MoPub] ShowInterstitialAd " + adUnitId);
        MoPubManager.InterstitialShownAndDismissed(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        Debug.Log("[MoPub] RequestRewardedVideo " + adUnitId);
        MoPubManager.RewardedVideoLoaded(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!MoPubManager.Get().loadedRewardedVideos.Remove(adUnitId))
        {
            Debug.Log("[MoPub] ShowRewardedVideo " + adUnitId + ": no video loaded");
            MoPubManager.RewardedVideoFailedToPlay(adUnitId, "no video loaded");
            return;
        }
        Debug.Log("[MoPub] ShowRewardedVideo " + adUnitId + ": plays to its end");
        MoPubManager.RewardedVideoPlayed(adUnitId, GetAvailableRewards(adUnitId)[0]);
    }

    /// <summary>
    /// Always one reward labelled Reward worth 1, whatever the ad unit, rather than the rewards set
    /// up for that unit in the SDK.
    /// </summary>
    public static List<MoPubBase.Reward> GetAvailableRewards(string adUnitId)
    {
        return new List<MoPubBase.Reward> { new MoPubBase.Reward { Label = "Reward", Amount = 1f } };
    }

    public static void LoadConsentDialog()
    {
        Debug.Log("[MoPub] LoadConsentDialog");
        MoPubManager.ConsentDialogLoaded();
    }

    public static void ShowConsentDialog()
    {
        Debug.Log("[MoPub] ShowConsentDialog");
        MoPubManager.ConsentDialogShown();
    }

    public static class PartnerApi
    {
        public static void GrantConsent() { SetConsent(MoPubBase.Consent.Status.Consented); }
        public static void RevokeConsent() { SetConsent(MoPubBase.Consent.Status.Denied); }
    }

    // Registra il consenso; l'evento parte solo se lo stato cambia, come nell'SDK.
    static void SetConsent(MoPubBase.Consent.Status status)
    {
        Debug.Log("[MoPub] consent " + status);
        MoPubManager sdk = MoPubManager.Get();
        MoPubBase.Consent.Status old = sdk.consentStatus;
        if (old == status) return;
        sdk.consentStatus = status;
        System.IO.File.WriteAllText(MoPubManager.ConsentFile, status.ToString());
        MoPubManager.ConsentStatusChanged(old, status, status == MoPubBase.Consent.Status.Consented);
    }
}
