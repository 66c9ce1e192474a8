/*
 * Wraps the MoPub Android SDK for a Unity scene: it initializes the SDK in a coroutine, then
 * requests, tracks and shows bottom banners, interstitials and rewarded videos. The ad unit index
 * comes from the current screen orientation and from whether AdvertisingManager says real ads are
 * on. Show calls return false and start a new load when nothing suitable is ready, while SDK
 * events arriving through MoPubManager set the loaded and available flags that the next show call
 * checks. Consent stored in PlayerPrefs is pushed to MoPub and AdvertisingManager once the SDK
 * reports it is initialized, and consent changes are written back to the same key. Rewards are
 * granted through GiveRewardActions, which also requests the next rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MoPubInternal;


/// <summary>
/// SDK events update the flags below only while this component is enabled, because the handlers are
/// attached in OnEnable and removed in OnDisable.
/// </summary>
public class MoPub_ADV_Adapter : MonoBehaviour
{
    /// <summary>
    /// Orientation at the time of a request; only the rewarded-video value is compared later, in
    /// isVideoAdsReady.
    /// </summary>
    private ScreenOrientation initedOrientation_Interstitial, initedOrientation_BottomBanner, initedOrientation_RewardedVideo;
    /// <summary>
    /// Set by SDK load and fail events and read by the show methods. isInterstitialLoaded is
    /// cleared when an interstitial is shown, but isBannerLoaded is not cleared on show, so a
    /// loaded banner can be shown again after HideBanner.
    /// </summary>
    bool HasGDPRConsent, isBannerLoaded, isInterstitialLoaded;
    /// <summary>
    /// Counts ShowInterstitial calls that found nothing to show. With the default of 5, the sixth
    /// such call makes the count 6, which is greater than 5, so the SDK is re-initialized and the
    /// count goes back to 0. A successful show also resets it.
    /// </summary>
    [SerializeField] int InterstitialRequestsFailedBeforeReInitMoPub = 5; int InterstitialRequestsFailed;

    /// <summary>
    /// Index 0 is used when real ads are off; otherwise GetBannerAtdUnitIndexToShow picks index 1
    /// for portrait.
    /// </summary>
    readonly string[] _bannerAdUnits = new string[] { "YOUR_BANNER_AD_UNIT_ID_0", "YOUR_BANNER_AD_UNIT_ID_1" };
    /// <summary>
    /// GetInterstitialAdUnitIndexToShow uses index 0 for test ads, 2 for portrait and 3 for
    /// landscape. The SDK configuration also uses index 2.
    /// </summary>
    readonly string[] _interstitialAdUnits = new string[] { "YOUR_INTERSTITIAL_AD_UNIT_ID_0", " ", "YOUR_INTERSTITIAL_AD_UNIT_ID_2", "YOUR_INTERSTITIAL_AD_UNIT_ID_3", "YOUR_INTERSTITIAL_AD_UNIT_ID_4", "YOUR_INTERSTITIAL_AD_UNIT_ID_5" };
    /// <summary>
    /// GetRewardedVideoAdsUnitID uses index 0, 2 or 3, so valid indices here are 0 to 3.
    /// </summary>
    readonly string[] _rewardedVideoAdUnits = new string[] { "YOUR_REWARDED_AD_UNIT_ID_0", " ", "YOUR_REWARDED_AD_UNIT_ID_2", "YOUR_REWARDED_AD_UNIT_ID_3" };
    readonly string[] _rewardedRichMediaAdUnits = new string[] { "YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID_0" };
    /// <summary>
    /// The index last passed to LoadBanner, with -1 meaning none yet. ShowBanner shows only when
    /// this matches the index wanted now, so an orientation change forces a new banner load.
    /// </summary>
    int LatestBannerAdUnitIndexLoaded = -1, ActualRequestedBannerAdUnitIndex = -1;
    /// <summary>
    /// Empty until the first LoadBanner. ShowBanner and DestroyBanner skip the SDK call while it is
    /// empty.
    /// </summary>
    string currentBannerAdUnit = string.Empty;
    int tempBannerUnitID = -1;
    
    
    /// <summary>
    /// Same matching role for interstitials. ActualRequestedInterstitalAdUnitIndex is written by
    /// both the banner and the interstitial index choosers, so it holds the result of whichever ran
    /// last.
    /// </summary>
    int LatestInterstizialAdUnitIndexLoaded = -1, ActualRequestedInterstitalAdUnitIndex = -1;


    /// <summary>
    /// Set by the loaded event. Cleared on show, load failure, play failure, expiry, leaving the
    /// app, and discard in isVideoAdsReady.
    /// </summary>
    private bool isRewardedVideoAvailable;
    private bool isRewardedVideoLoading;
    /// <summary>
    /// Set when the orientation differs from the one recorded at request time. The next check in a
    /// matching orientation that finds a video available drops that video and requests again.
    /// </summary>
    private bool MustDiscardRewardedVideo;



    #region Banner AD Requests
    void SetADSUnits()
    {
        if (AdvertisingManager.current.GetSHOWREALADS())
        {
        }
    }
    #endregion

    void Start()
    {
        
    }

    /// <summary>
    /// Any nonzero stored value counts as consent. A missing key reads as PlayerPrefs.GetInt's
    /// default of 0, so no stored answer means consent is revoked. Called from
    /// OnSdkInitializedEvent, after the SDK is up.
    /// </summary>
    public void CheckAndSetGDPRConsent()
    {
        HasGDPRConsent = ((PlayerPrefs.GetInt("AppStart_GDPRConsentResponse") == 0) ? false : true);
        Debug.Log("MoPub GDPR CONSENT CHECK:" + HasGDPRConsent);
        if (HasGDPRConsent)
        {
            MoPubAndroid.PartnerApi.GrantConsent();
            AdvertisingManager.current.GiveGDPRConsentToSDKs();
        }
        else
        {
            MoPubAndroid.PartnerApi.RevokeConsent();
            AdvertisingManager.current.RevokeGDPRConsentToSDKs();
        }

    }

    /// <summary>
    /// Initialization runs as a coroutine because it must wait for the SDK to report itself
    /// initialized before loading plugins.
    /// </summary>
    public void InitMe()
    {
        Debug.Log("INITIALIZING MOPUB");
        StartCoroutine(MoPubSafeInit());
    }
    void DelayedLoadPlugins()
    {
        // PLUGINS LOADING        
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits); //LoadAllInterstitial
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);             //Load all Banners!
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits); //Load all Rewarded Videos
        
    }
    IEnumerator MoPubSafeInit()
    {
        initedOrientation_Interstitial = Screen.orientation;
        SetADSUnits();
        // ===============INITIALISATION==========================
        MoPubBase.SdkConfiguration sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[2],
        };
        // The portrait real-ad interstitial unit (index 2) goes into the configuration, even when
        // test ads are active.
        MoPubAndroid.InitializeSdk(sdkConfiguration);
        // Polls IsSdkInitialized once per frame. Until it turns true, none of the steps below run.
        yield return new WaitUntil(() => MoPubAndroid.IsSdkInitialized);

        // Real-time wait, so it is not affected by Time.timeScale.
        yield return new WaitForSecondsRealtime(0.3f);

        // Plugins are loaded for every unit in each array, not only the one in use, so any
        // orientation's unit can be requested later.
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits); //LoadAllInterstitial
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);             //Load all Banners!
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits); //Load all Rewarded Videos


        Debug.Log("MOPUB is OK - INITIALIZED!");


        // Invoke calls by method name, so renaming ForceRewardedAdsRequest would stop this call
        // without a compile error. This request comes on top of the one OnSdkInitializedEvent
        // makes.
        Invoke("ForceRewardedAdsRequest", 1f);

        // At this point, the SDK has been initialized and Ads can be requested.
        yield return null;
    }

    /// <summary>
    /// Calls InitializeSdk again with the same configuration. Unlike MoPubSafeInit, it does not
    /// wait and does not reload plugins. It is triggered by the failure counter in
    /// ShowInterstitial.
    /// </summary>
    public void ReInit()
    {
        MoPubBase.SdkConfiguration sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _interstitialAdUnits[2],
        };
        MoPubAndroid.InitializeSdk(sdkConfiguration);
    }

    /// <summary>
    /// The index is recorded before the SDK call because the loaded event carries no index; it only
    /// sets isBannerLoaded. Passing -1 or -2 here would throw IndexOutOfRangeException, and
    /// ShowBanner filters out -2 first.
    /// </summary>
    void LoadBanner(int AdUnitIndexToLoad)
    {
        LatestBannerAdUnitIndexLoaded = AdUnitIndexToLoad;
        currentBannerAdUnit = _bannerAdUnits[AdUnitIndexToLoad];
        MoPubAndroid.CreateBanner(currentBannerAdUnit, MoPubBase.AdPosition.BottomCenter);
    }
    /// <summary>
    /// Returns true only when a banner is already loaded for the index the current orientation
    /// wants. Otherwise it starts a load and returns false, so callers must call again after the
    /// load event. Example: real ads on and portrait gives index 1, so the first call loads unit 1
    /// and returns false, and after OnAdLoadedEvent the next call shows it and returns true. In
    /// landscape it returns false without loading anything.
    /// </summary>
    public bool ShowBanner()
    {
        tempBannerUnitID = GetBannerAtdUnitIndexToShow();
        if (tempBannerUnitID == -2)
            return false;

        if (!isBannerLoaded || LatestBannerAdUnitIndexLoaded != tempBannerUnitID)
        {
            LoadBanner(tempBannerUnitID);            
            return false;
        }
        else
        {
            if (currentBannerAdUnit != string.Empty)
                MoPubAndroid.ShowBanner(currentBannerAdUnit, true);

            return true;
        }
    }
    /// <summary>
    /// Hides without destroying, so ShowBanner can show the same banner again without a new load.
    /// This call does not check for an empty unit id.
    /// </summary>
    public void HideBanner()
    {
        MoPubAndroid.ShowBanner(currentBannerAdUnit, false);
    }
    void DestroyBanner()
    {
        if (currentBannerAdUnit != string.Empty)
            MoPubAndroid.DestroyBanner(currentBannerAdUnit);
    }

    /// <summary>
    /// Returns 0 when real ads are off, -2 for either landscape orientation, and 1 for every other
    /// orientation. ShowBanner treats -2 as "no banner".
    /// </summary>
    int GetBannerAtdUnitIndexToShow()
    {
        if (!AdvertisingManager.current.GetSHOWREALADS()) { ActualRequestedInterstitalAdUnitIndex = 0; return 0; }

        switch (Screen.orientation)
        {            
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
            case ScreenOrientation.Unknown:
            case ScreenOrientation.AutoRotation:
                ActualRequestedInterstitalAdUnitIndex = 1;
                break;
            case ScreenOrientation.LandscapeRight:
            case ScreenOrientation.LandscapeLeft:
                ActualRequestedInterstitalAdUnitIndex = 1;
                ActualRequestedInterstitalAdUnitIndex = -2;
                break;
            default:
                ActualRequestedInterstitalAdUnitIndex = 1;
                break;
        }

        return ActualRequestedInterstitalAdUnitIndex;
    }
    #region Interstitial AD Requests
    /// <summary>
    /// The index is recorded first so ShowInterstitial can check that the loaded ad matches the
    /// orientation. Empty strings are passed for the two further request arguments.
    /// </summary>
    public void LoadIntestitial(int AdUnitIndexToLoad)
    {
        Debug.Log("MOPUB: LoadIntestitial requested");
        LatestInterstizialAdUnitIndexLoaded = AdUnitIndexToLoad;
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[AdUnitIndexToLoad],string.Empty ,string.Empty);
    }


    /// <summary>
    /// Shows only when an interstitial has loaded and its index equals the one the current
    /// orientation wants. Otherwise it requests that index, counts a failure and returns false.
    /// </summary>
    public bool ShowInterstitial()
    {
        Debug.Log("MOPUB: ShowInterstitial() requested ISLOADED:" + isInterstitialLoaded);

        // Example: an interstitial loaded for portrait (index 2), but the device is now landscape
        // and wants index 3. The indices differ, so unit 3 is requested and the ready portrait ad
        // is not shown.
        if (!isInterstitialLoaded || LatestInterstizialAdUnitIndexLoaded != GetInterstitialAdUnitIndexToShow())
        {
            if (!m_AppController.current.isReleaseVersion) Debug.LogError("MoPub isInterstitialLoaded:FALSE");
            LoadIntestitial(GetInterstitialAdUnitIndexToShow());
            InterstitialRequestsFailed++;
            if (InterstitialRequestsFailed > InterstitialRequestsFailedBeforeReInitMoPub)
            {
                if (!m_AppController.current.isReleaseVersion) Debug.LogWarning("MoPub InterstitialRequestsFailed >" + InterstitialRequestsFailedBeforeReInitMoPub + " :REINITIATING MOPUB!!!!!!");
                InterstitialRequestsFailed = 0;
                ReInit();
            }

            return false;
        }

        Debug.Log("MoPub SHOWING Interstitial");
        MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[GetInterstitialAdUnitIndexToShow()]);
        InterstitialRequestsFailed = 0;
        // Cleared immediately; the next load is started by OnInterstitialShownEvent, not here.
        isInterstitialLoaded = false;
        return true;
    }


    /// <summary>
    /// Returns 0 when real ads are off, 3 for either landscape orientation, and 2 for portrait,
    /// unknown, auto-rotation and any other value.
    /// </summary>
    int GetInterstitialAdUnitIndexToShow()
    {
        if (!AdvertisingManager.current.GetSHOWREALADS()) { ActualRequestedInterstitalAdUnitIndex = 0; return 0; }

        switch (Screen.orientation)
        {
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
            case ScreenOrientation.Unknown:
            case ScreenOrientation.AutoRotation:
                ActualRequestedInterstitalAdUnitIndex = 2;
                break;
            case ScreenOrientation.LandscapeRight:
            case ScreenOrientation.LandscapeLeft:
                ActualRequestedInterstitalAdUnitIndex = 3;
                break;
            default:
                ActualRequestedInterstitalAdUnitIndex = 2;
                break;
        }



        return ActualRequestedInterstitalAdUnitIndex;
    }
    #endregion

    #region Rewarded Video AD Requests
    
    /// <summary>
    /// Public and parameterless so Invoke can call it by name. It requests the unit for the current
    /// orientation.
    /// </summary>
    public void ForceRewardedAdsRequest()
    {
        RequestRewardedAds(GetRewardedVideoAdsUnitID());
    }

    /// <summary>
    /// Records the orientation at request time; isVideoAdsReady compares it with the current one to
    /// decide whether a loaded video still fits the screen. An index outside 0 to 3 would throw.
    /// </summary>
    public void RequestRewardedAds(int AdUnitID)
    {
        initedOrientation_RewardedVideo = Screen.orientation;
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[AdUnitID]);        
        if (!m_AppController.current.isReleaseVersion) Debug.Log("MOPUB::RequestRewardedAds:  LOADING...!!!?");
    }
    
    /// <summary>
    /// Has side effects: besides answering, it can discard a video and start a new request.
    /// Example: a video is requested in portrait and the device turns to landscape. The else branch
    /// sets MustDiscardRewardedVideo, and if a video was available it drops it and requests for
    /// landscape. The flag stays set, so the first video found available at a later matching check,
    /// even the landscape one, is dropped and requested again.
    /// </summary>
    public bool isVideoAdsReady()
    {
        if (initedOrientation_RewardedVideo == Screen.orientation)
        {
            if (isRewardedVideoAvailable && MustDiscardRewardedVideo)
            {
                isRewardedVideoAvailable = false;
                MustDiscardRewardedVideo = false;
                if (!m_AppController.current.isReleaseVersion) Debug.LogError("isVideoAdsReady isRewardedVideoAvailable && MustDiscardRewardedVideo: TRUE, DISCARDING VIDEO and FORCE RELOADING");
                ForceRewardedAdsRequest();
                return false;
            }
            else return isRewardedVideoAvailable;
        }
        else
        {
            if (!m_AppController.current.isReleaseVersion) Debug.LogError("isVideoAdsReady ORIENTATION CHANGE DETECTED...proceeding on Discarding NEXT REWARDED VIDEO");
            MustDiscardRewardedVideo = true;            
            if (isRewardedVideoAvailable) { isRewardedVideoAvailable = false; ForceRewardedAdsRequest(); }
            return false;
        }
    }

    /// <summary>
    /// Returns true once the SDK show call returns without throwing; the reward is granted later by
    /// events or by the consent-dependent timer. Every path, whether shown, thrown or not ready,
    /// ends with a new rewarded request.
    /// </summary>
    public bool ShowREWARDEDVideoAds()
    {
        if (isVideoAdsReady())
        {
            try
            {
                MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[GetRewardedVideoAdsUnitID()]);
                // The shown video is used up here. The next rewarded video is requested as soon as
                // this one is shown, so one is loading while the player watches; its loaded event
                // may come before this one is closed, so the close event leaves the flag alone.
                isRewardedVideoAvailable = false;
                RequestRewardedAds(GetRewardedVideoAdsUnitID());                
                // OnRewardedVideoShownEvent grants the reward; without GDPR consent this timer grants
                // it half a second after the show call unless the shown or failed-to-play event
                // comes first and cancels it.
                if (!HasGDPRConsent) Invoke("GiveRewardActions", 0.5f);
                
                return true;
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    // Only the message goes to analytics; the full exception, with its stack
                    // trace, goes to the log.
                    InternalAnalyticsManager.current.SendExceptionEvent("ShowREWARDEDVideoAds EXCEPTION", e.Message);
                    Debug.LogError("MoPubAdapter ShowREWARDEDVideoAds EXCEPTION:" + e);
                }
                RequestRewardedAds(GetRewardedVideoAdsUnitID());
                return false;
            }

        }
        else
        {            
            RequestRewardedAds(GetRewardedVideoAdsUnitID());
            return false;
        }        
    }

    void HandleREWARDEDVideoADSShowResult()
    {
    }

    /// <summary>
    /// Same orientation mapping as the interstitial chooser (2 for portrait and others, 3 for
    /// landscape, 0 for test ads), but it writes no field.
    /// </summary>
    int GetRewardedVideoAdsUnitID()
    {
        if (AdvertisingManager.current.GetSHOWREALADS())
        {
            switch (Screen.orientation)
            {
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                case ScreenOrientation.Unknown:
                case ScreenOrientation.AutoRotation:
                    return 2;
                case ScreenOrientation.LandscapeRight:
                case ScreenOrientation.LandscapeLeft:
                    return 3;
                default:
                    return 2;
            }
        }
        else
        {
            Debug.Log("MOPUB REWARDEDVIDEO REQUESTED A TEST PLACEMENT ID: 0");
            return 0;
        }
    }

    /// <summary>
    /// Reached from OnRewardedVideoShownEvent or from the 0.5 s Invoke in ShowREWARDEDVideoAds. The
    /// shown handler cancels the pending Invoke before calling this, so both paths run for one show
    /// only if the timer has already fired.
    /// </summary>
    void GiveRewardActions()
    {
        AdvertisingManager.current.CanGiveReward(true);
        Debug.Log("Video completed - Offer a reward to the player");

        AdvertisingManager.current.ResetVideoAdsTimer();
        AdvertisingManager.current.ResetInterstitialRequestsIndex();
        RequestRewardedAds(GetRewardedVideoAdsUnitID());
    }
    #endregion

    #region UnityEngine.MonoBehaviour
    /// <summary>
    /// MoPubManager events are accessed through the type, so each += here needs its matching -= in
    /// OnDisable. Without it, a destroyed component would keep its handlers attached.
    /// </summary>
    void OnEnable()
    {
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;

        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;


        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;

    }

    void OnDisable()
    {
        MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;

        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;


        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }
    #endregion
    #region Event handlers

    /// <summary>
    /// The error text is appended only when it is non-empty. Example: adUnitId "X", action "load
    /// banner" and error "timeout" log "Failed to load banner ad unit X: timeout".
    /// </summary>
    void AdFailed(string adUnitId, string action, string error)
    {
        var log = "Failed to " + action + " ad unit " + adUnitId;
        if (!string.IsNullOrEmpty(error))
            log += ": " + error;

        Debug.LogError(log);
    } // AdFailed

    #region MoPub SDK Events

    /// <summary>
    /// Applies the stored consent, requests a rewarded video and, unless the player has the pro
    /// version, requests an interstitial. Banners are not loaded here; ShowBanner loads them on
    /// demand.
    /// </summary>
    void OnSdkInitializedEvent(string adUnitId)
    {
        if (!m_AppController.current.isReleaseVersion) Debug.LogWarning("MOPUB   ::::: OnSdkInitializedEvent: " + adUnitId);
        CheckAndSetGDPRConsent();
        isRewardedVideoLoading = false;
        RequestRewardedAds(GetRewardedVideoAdsUnitID());
        if (!MyDataManager.playerData.isProVersion) LoadIntestitial(GetInterstitialAdUnitIndexToShow());
    }

    /// <summary>
    /// Any status other than Consented counts as revoked. The result is stored as 1 or 0 under the
    /// key CheckAndSetGDPRConsent reads, so it is reused at the next SDK init. This handler does
    /// not call the MoPub grant or revoke methods.
    /// </summary>
    void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);
        bool HasConsentSent = false;
        if (newStatus == MoPubBase.Consent.Status.Consented)
        {
            HasConsentSent = true;
            AdvertisingManager.current.GiveGDPRConsentToSDKs();
        }
        else
        {
            AdvertisingManager.current.RevokeGDPRConsentToSDKs();
        }

        HasGDPRConsent = HasConsentSent;

        PlayerPrefs.SetInt("AppStart_GDPRConsentResponse", HasConsentSent ? 1 : 0);

    }

    void OnConsentDialogLoadedEvent()
    {
        Debug.Log("OnConsentDialogLoadedEvent: dialog loaded");
    }

    void OnConsentDialogFailedEvent(string err)
    {
        Debug.Log("OnConsentDialogFailedEvent: " + err);
    }

    void OnConsentDialogShownEvent()
    {
        Debug.Log("OnConsentDialogShownEvent: dialog shown");
    }

    #endregion

    #region MoPub Ad SDK Events

    /// <summary>
    /// Sets a single flag whatever unit loaded; ShowBanner relies on LatestBannerAdUnitIndexLoaded
    /// to tell units apart.
    /// </summary>
    void OnAdLoadedEvent(string adUnitId, float height)
    {
        isBannerLoaded = true;
        if (!m_AppController.current.isReleaseVersion) Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
    }

    /// <summary>
    /// Clearing the flag makes the next ShowBanner call load again.
    /// </summary>
    void OnAdFailedEvent(string adUnitId, string error)
    {
        isBannerLoaded = false; 

        if (!m_AppController.current.isReleaseVersion) AdFailed(adUnitId, "load banner", error);
    }

    void OnAdClickedEvent(string adUnitId)
    {
        Debug.Log("OnAdClickedEvent: " + adUnitId);
        InternalAnalyticsManager.current.SendADSCustomEvent("Banner_Clicked");
    }

    void OnAdExpandedEvent(string adUnitId)
    {
        Debug.Log("OnAdExpandedEvent: " + adUnitId);
    }

    void OnAdCollapsedEvent(string adUnitId)
    {
        Debug.Log("OnAdCollapsedEvent: " + adUnitId);
    }

    /// <summary>
    /// The "Interstitial_Asked" analytics event is sent when the ad loads, not when it is
    /// requested.
    /// </summary>
    void OnInterstitialLoadedEvent(string adUnitId)
    {
        isInterstitialLoaded = true;
        if (!m_AppController.current.isReleaseVersion) Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
        InternalAnalyticsManager.current.SendADSCustomEvent("Interstitial_Asked");
    }

    /// <summary>
    /// No retry is made here; the next ShowInterstitial call requests again and counts toward
    /// re-initialization.
    /// </summary>
    void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        isInterstitialLoaded = false;
        if (!m_AppController.current.isReleaseVersion) AdFailed(adUnitId, "load interstitial", error);
        InternalAnalyticsManager.current.SendADSCustomEvent("Interstitial_Error");
    }

    /// <summary>
    /// For non-pro players, the next interstitial is requested as soon as this one is shown, not
    /// when it is dismissed.
    /// </summary>
    void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
        AdvertisingManager.current.ResetVideoAdsTimer();
        if (!MyDataManager.playerData.isProVersion) LoadIntestitial(GetInterstitialAdUnitIndexToShow());
        InternalAnalyticsManager.current.SendADSCustomEvent("Interstitial_Shown");
    }

    void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
        InternalAnalyticsManager.current.SendADSCustomEvent("Interstitial_Clicked");
    }

    void OnInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);
    }

    /// <summary>
    /// Flag cleared without a reload; the next ShowInterstitial call makes the request.
    /// </summary>
    void OnInterstitialExpiredEvent(string adUnitId)
    {
        isInterstitialLoaded = false;
        if (!m_AppController.current.isReleaseVersion) Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
    }

    /// <summary>
    /// Sets a single flag and does not record which unit or orientation loaded, so isVideoAdsReady
    /// relies on the orientation stored at request time.
    /// </summary>
    void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        if (!m_AppController.current.isReleaseVersion) Debug.Log("OnRewardedVideoLoadedEvent: " + adUnitId);

        isRewardedVideoAvailable = true;
        List<MoPubBase.Reward> availableRewards = MoPubAndroid.GetAvailableRewards(adUnitId);

        isRewardedVideoLoading = false;

        InternalAnalyticsManager.current.SendRewardedADSCustomEvent("Rewarded_Asked", "Revive");
    }

    /// <summary>
    /// Tells AdvertisingManager not to grant a reward. No new request is made here; the next
    /// ShowREWARDEDVideoAds call requests again.
    /// </summary>
    void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {

        if (!m_AppController.current.isReleaseVersion) AdFailed(adUnitId, "load rewarded video", error);
        isRewardedVideoAvailable = false;
        AdvertisingManager.current.CanGiveReward(false);
        if (!m_AppController.current.isReleaseVersion) Debug.LogError("Video failed to show");
        isRewardedVideoLoading = false;
        InternalAnalyticsManager.current.SendRewardedADSCustomEvent("Rewarded_Error", "VideoFailed");
    }

    void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        if (!m_AppController.current.isReleaseVersion) Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
        isRewardedVideoAvailable = false;
        isRewardedVideoLoading = false;
    }

    /// <summary>
    /// The reward is granted as soon as the video is shown, before it is watched or closed.
    /// CancelInvoke first stops the pending timer grant.
    /// </summary>
    void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
        CancelInvoke("GiveRewardActions");
        GiveRewardActions();
        isRewardedVideoLoading = false;

        InternalAnalyticsManager.current.SendRewardedADSCustomEvent("Rewarded_Viewed", "Revive");
    }

    void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
     
        InternalAnalyticsManager.current.SendRewardedADSCustomEvent("Rewarded_Clicked", "Revive");
    }

    /// <summary>
    /// Cancels any pending timer grant and denies the reward; availability stays false until a new
    /// load event.
    /// </summary>
    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        if (!m_AppController.current.isReleaseVersion) AdFailed(adUnitId, "play rewarded video", error);
        isRewardedVideoAvailable = false;             
        CancelInvoke("GiveRewardActions");
        AdvertisingManager.current.CanGiveReward(false);
        Debug.LogError("Video failed to show");
        isRewardedVideoLoading = false;

        InternalAnalyticsManager.current.SendRewardedADSCustomEvent("Rewarded_Error", "VideoFailedtoPlay");
    }

    /// <summary>
    /// The SDK's reward label and amount are only logged; granting happens in GiveRewardActions.
    /// </summary>
    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
        isRewardedVideoLoading = false;
    }

    /// <summary>
    /// Denies the reward and marks no video available; any grant already made by the shown event is
    /// left to AdvertisingManager.
    /// </summary>
    void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
        isRewardedVideoAvailable = false;
        AdvertisingManager.current.CanGiveReward(false);
        Debug.LogError("Video failed to show");
    }



    #endregion

    #endregion







}
