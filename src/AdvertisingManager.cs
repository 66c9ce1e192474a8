using UnityEngine;

/// <summary>
/// Ads facade over the two adapters (MoPub for banners, interstitials and rewarded video; Unity Ads
/// for the timed in-game video and as rewarded fallback). It initialises them, paces banners,
/// interstitials and in-game videos, and relays the rewarded-video result to the listeners.
/// </summary>
public class AdvertisingManager : MonoBehaviour
{
    public static AdvertisingManager current;

    /// <summary>
    /// Raised by CanGiveReward with the result of a rewarded video (true = give the reward). The
    /// listeners subscribe before RequestRewardedVideoAD and unsubscribe inside their handler.
    /// </summary>
    public static event System.Action<bool> NotifyRewardedVideoFinish;

    [SerializeField] MoPub_ADV_Adapter mMoPubAdapter;
    [SerializeField] UnityVideoAds_ADV_Provider mUnityVideoAdsProvider;

    [SerializeField] float BannerFrequency = 2f;   // secondi tra due tentativi di mostrare il banner
    [SerializeField] int MaxBannerAttempts = 5;    // tentativi per ogni requestBanner
    [SerializeField] int VideoAdsInterval = 180;   // secondi minimi tra due video in-game
    [SerializeField] int interstitialsShowIndex = 3; // un interstitial ogni N richieste

    float lastVideoAdsReset; // Time.realtimeSinceStartup dell'ultimo azzeramento
    int interstitialRequestsIndex;
    bool isBannerRequested;
    int bannerAttempts;

    void Awake()
    {
        current = this;
        // Il primo video in-game arriva solo dopo un intervallo intero dall'avvio.
        lastVideoAdsReset = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Nothing else drives the adapters: they are initialised here, after every Awake, so
    /// GetSHOWREALADS can read RemoteCommunicationsManager. MoPub applies the saved GDPR answer once
    /// its SDK reports ready (it calls back Give/RevokeGDPRConsentToSDKs).
    /// </summary>
    void Start()
    {
        if (mUnityVideoAdsProvider != null) mUnityVideoAdsProvider.Init();
        else Debug.LogWarning("AdvertisingManager: UnityVideoAds_ADV_Provider not assigned");

        if (mMoPubAdapter != null) mMoPubAdapter.InitMe();
        else Debug.LogWarning("AdvertisingManager: MoPub_ADV_Adapter not assigned");
    }

    /// <summary>
    /// Real ad units only when the remote flag allows them and this build is set for release.
    /// </summary>
    public bool GetSHOWREALADS()
    {
        bool remoteShowReal = RemoteCommunicationsManager.current != null && RemoteCommunicationsManager.current.ShowRealADS;
        bool releaseAds = m_AppController.current != null && m_AppController.current.CANSetAdvertisingForRelease;
        return remoteShowReal && releaseAds;
    }

    #region Rewarded video

    /// <summary>
    /// The only way the adapters report a finished (true) or failed/skipped (false) rewarded video.
    /// </summary>
    public void CanGiveReward(bool canGive)
    {
        Debug.Log("AdvertisingManager CanGiveReward: " + canGive);
        System.Action<bool> handlers = NotifyRewardedVideoFinish;
        if (handlers != null) handlers(canGive);
    }

    public bool isVideoAdsReady()
    {
        if (mMoPubAdapter != null && mMoPubAdapter.isVideoAdsReady()) return true;
        if (mUnityVideoAdsProvider != null && mUnityVideoAdsProvider.isVideoAdsReady()) return true;
        return false;
    }

    /// <summary>
    /// True when a rewarded video starts playing: MoPub first, Unity Ads otherwise. The result
    /// arrives later through NotifyRewardedVideoFinish. A MoPub miss also asks for a new video.
    /// </summary>
    public bool RequestRewardedVideoAD()
    {
        if (mMoPubAdapter != null && mMoPubAdapter.ShowREWARDEDVideoAds())
        {
            Debug.Log("AdvertisingManager: rewarded video (MoPub) playing");
            return true;
        }
        if (mUnityVideoAdsProvider != null && mUnityVideoAdsProvider.ShowREWARDEDVideoAds())
        {
            Debug.Log("AdvertisingManager: rewarded video (Unity Ads) playing");
            return true;
        }
        Debug.Log("AdvertisingManager: no rewarded video ready");
        return false;
    }

    public void ForceRewardedAdsRequest()
    {
        if (mMoPubAdapter != null) mMoPubAdapter.ForceRewardedAdsRequest();
    }

    #endregion

    #region Banner

    /// <summary>
    /// Asks for the bottom banner (not for pro players nor when remote settings turn banners off).
    /// MoPub shows a banner only on the call after it has loaded, so the show is retried every
    /// BannerFrequency seconds, MaxBannerAttempts times at most, until shown or hidden.
    /// </summary>
    public void requestBanner()
    {
        if (MyDataManager.playerData.isProVersion) return;
        if (RemoteCommunicationsManager.current != null && !RemoteCommunicationsManager.current.ShowBottomBanner) return;

        isBannerRequested = true;
        bannerAttempts = 0;
        CancelInvoke("TryShowBanner");
        TryShowBanner();
    }

    void TryShowBanner()
    {
        if (!isBannerRequested || mMoPubAdapter == null) return;
        if (mMoPubAdapter.ShowBanner())
        {
            Debug.Log("AdvertisingManager: banner shown");
            return;
        }
        bannerAttempts++;
        if (bannerAttempts < MaxBannerAttempts) Invoke("TryShowBanner", BannerFrequency);
    }

    public void HideADmobBanner()
    {
        isBannerRequested = false;
        CancelInvoke("TryShowBanner");
        if (mMoPubAdapter != null) mMoPubAdapter.HideBanner();
    }

    #endregion

    #region Interstitials and in-game video

    /// <summary>
    /// Unrewarded Unity Ads video between runs, at most once every VideoAdsInterval seconds since the
    /// last reset (any shown ad resets it). True = a video was shown.
    /// </summary>
    public bool requestInGameVideoADS()
    {
        if (MyDataManager.playerData.isProVersion) return false;
        if (RemoteCommunicationsManager.current != null && !RemoteCommunicationsManager.current.ShowVideoAds) return false;
        if (Time.realtimeSinceStartup - lastVideoAdsReset < VideoAdsInterval) return false;

        if (mUnityVideoAdsProvider != null && mUnityVideoAdsProvider.ShowVideoAds())
        {
            Debug.Log("AdvertisingManager: in-game video shown");
            ResetVideoAdsTimer();
            ResetInterstitialRequestsIndex();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts the requests and shows a MoPub interstitial on every interstitialsShowIndex-th one
    /// (not for pro players nor when remote settings turn them off). If none is loaded the count is
    /// kept, so the next request tries again. True = shown.
    /// </summary>
    public bool ShowInterstitialADS()
    {
        if (MyDataManager.playerData.isProVersion) return false;
        if (RemoteCommunicationsManager.current != null && !RemoteCommunicationsManager.current.ShowInterstitials) return false;

        interstitialRequestsIndex++;
        if (interstitialRequestsIndex < interstitialsShowIndex) return false;

        if (mMoPubAdapter != null && mMoPubAdapter.ShowInterstitial())
        {
            Debug.Log("AdvertisingManager: interstitial shown");
            ResetInterstitialRequestsIndex();
            return true;
        }
        return false;
    }

    public void ResetVideoAdsTimer()
    {
        lastVideoAdsReset = Time.realtimeSinceStartup;
    }

    public void ResetInterstitialRequestsIndex()
    {
        interstitialRequestsIndex = 0;
    }

    #endregion

    #region GDPR

    // MoPub sets its own consent before calling these; Unity Ads gets it from here.
    public void GiveGDPRConsentToSDKs()
    {
        Debug.Log("AdvertisingManager: GDPR consent given");
        if (mUnityVideoAdsProvider != null) mUnityVideoAdsProvider.SetGDPRConsent(true);
    }

    public void RevokeGDPRConsentToSDKs()
    {
        Debug.Log("AdvertisingManager: GDPR consent revoked");
        if (mUnityVideoAdsProvider != null) mUnityVideoAdsProvider.SetGDPRConsent(false);
    }

    #endregion

    #region Remote settings

    // Valori non positivi (campi non impostati) lasciano quelli di default.
    public void SetBannerFrequency(float frequency)
    {
        if (frequency > 0f) BannerFrequency = frequency;
    }

    public void SetVideoAdsInterval(int seconds)
    {
        if (seconds > 0) VideoAdsInterval = seconds;
    }

    public void SetInterstitialShowIndex(int index)
    {
        if (index > 0) interstitialsShowIndex = index;
    }

    #endregion
}
