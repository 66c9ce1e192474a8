/*
 * Fetches tuning values from Unity Remote Settings and passes them to the advertising, gifts and
 * unlock-with-gems managers. It also queues an app-update notice when a newer release number is
 * published. Awake loads a subset of values saved in ObscuredPrefs, subscribes to
 * RemoteSettings.Updated, forces a fetch and then processes immediately with the values at hand.
 * Each HandleRemoteUpdate reads every key with the current field as fallback, so missing keys
 * leave values unchanged, and it ends by saving that subset back. The object survives scene loads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class RemoteCommunicationsManager : MonoBehaviour
{
    public static RemoteCommunicationsManager current;

    /// <summary>
    /// Release number of this build, set in the inspector and compared against
    /// LatestAppReleaseNumber.
    /// </summary>
    [SerializeField]
    float ActualReleaseNumber;
    /// <summary>
    /// Falls back to ActualReleaseNumber when the remote key is missing, which makes the build
    /// count as up to date.
    /// </summary>
    float LatestAppReleaseNumber;

    /// <summary>
    /// Also read with true as its fallback, so an update counts as mandatory unless the remote
    /// value says otherwise.
    /// </summary>
    bool isAppUpdateMandatory=true;

    [SerializeField]
    float ADSManagerFrequency = 2.0f;

    public bool ShowVideoAds = true;
    public int VideoAdsSecondsOffsetBeforeReset = 300;

    [SerializeField]
    int VideoAdsInterval;
    [SerializeField]
    int interstitialsShowIndex;

    public bool ShowBottomBanner;
    public int ADSRewardedChestButton_IntervalMinutes = 120;
    public bool ShowRealADS = true;
    public bool ShowInterstitials = true;

    public int CheckPointGemsStep;
    public int CheckPointMaxGemCost;

    int Gift_GemsStep = 45;
    int Gift_DailyIntervalMinutes = 600;
    int Gift_DailyExpireMinutes = 1200;

    int UnlockWGems_GemsStep = 100;
    int UnlockWGems_MaxMultiplier = 256;
    int UnlockWGems_GemsStepMultiplier = 3;


    public string AppStoreLink = "http://www.gamesite.example";
    string AppStoreLinkAndroid = "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID";
    string AppStoreLink_iOS = "https://itunes.apple.com/app/YOUR_APP_STORE_ID";








    /// <summary>
    /// Prefix for ObscuredPrefs keys. The store link is the exception and is saved under the bare
    /// key AppStoreLink.
    /// </summary>
    string RemoteSettingsPrefixString = "RemoteSettingsPrefix_";
    // Use this for initialization
    void Awake()
    {
        current = this;

        // Keeps this object, and with it the Updated handler, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        // Loading first means the immediate handling below starts from the last saved remote
        // values rather than from field defaults, for the saved subset.
        LoadLocalRemmoteSetting();
        RemoteSettings.Updated += HandleRemoteUpdate;
        // HandleRemoteUpdate runs inside Awake. The GiftsManager, AdvertisingManager and
        // UnlockWithGemsManager singletons, and for an outdated build
        // NewContentsAvailableGeneralManager, must already be assigned by then.
        ForceRemoteSettingsUpdate();

    }



    /// <summary>
    /// Handles the values right after requesting the fetch instead of waiting. The Updated event
    /// runs HandleRemoteUpdate again when new values arrive.
    /// </summary>
    void ForceRemoteSettingsUpdate()
    {
        RemoteSettings.ForceUpdate();
        HandleRemoteUpdate();
    }

    void HandleRemoteUpdate()
    {
        Debug.Log("***************REMOTE SETTINGS UPDATED**************************");
        // The keys with an _Android suffix are read on every platform, since no platform check is
        // made here.
        LatestAppReleaseNumber = RemoteSettings.GetFloat("LatestAppReleaseNumber_Android", ActualReleaseNumber);
        isAppUpdateMandatory = RemoteSettings.GetBool("IsUpdateMandatory_Android", true);

        ADSManagerFrequency = RemoteSettings.GetFloat("ADSManager_ADSFrequency_Android", ADSManagerFrequency);
        VideoAdsInterval = RemoteSettings.GetInt("ADSManager_VideoAdsInterval", VideoAdsInterval);
        interstitialsShowIndex = RemoteSettings.GetInt("ADSManager_interstitialsShowIndex", interstitialsShowIndex);
        ShowBottomBanner = RemoteSettings.GetBool("ADSManager_ShowBottomBanners_ANDROID", ShowBottomBanner);
        ShowInterstitials = RemoteSettings.GetBool("ADSManager_ShowInterstitialBanners_ANDROID", ShowInterstitials);
       
        AppStoreLink = RemoteSettings.GetString("StoreLink_Android", AppStoreLink);

        CheckPointGemsStep = RemoteSettings.GetInt("CheckPointGemsStep", CheckPointGemsStep);
        CheckPointMaxGemCost = RemoteSettings.GetInt("CheckPointMaxGemCost", CheckPointMaxGemCost);
        ShowVideoAds = RemoteSettings.GetBool("ADSManager_ShowVideoAds_withTimer", ShowVideoAds);
        VideoAdsSecondsOffsetBeforeReset = RemoteSettings.GetInt("ADSManager_VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);
        ShowRealADS = RemoteSettings.GetBool("ADSManager_SHOWREALADS", ShowRealADS);

        Gift_GemsStep = RemoteSettings.GetInt("Gift_GemsStep", Gift_GemsStep);
        Gift_DailyIntervalMinutes = RemoteSettings.GetInt("Gift_DailyIntervalMinutes", Gift_DailyIntervalMinutes);
        Gift_DailyExpireMinutes = RemoteSettings.GetInt("Gift_DailyIntervalExpiresMinutes", Gift_DailyExpireMinutes);
        SetGiftManagerParameters();

        Debug.Log("RemoteCommunicationsManager: ActualReleaseNumber:" + ActualReleaseNumber.ToString() + " LatestAppReleaseNumber:" + LatestAppReleaseNumber.ToString());
        
        Debug.Log("RemoteCommunicationsManager: AppStoreLink:" + AppStoreLink);
       
        ADSRewardedChestButton_IntervalMinutes = RemoteSettings.GetInt("ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);
        Debug.Log("RemoteCommunicationsManager: ADSRewardedChestButton_IntervalMinutes:" + ADSRewardedChestButton_IntervalMinutes.ToString());
       
        // The "Adv_ADFrequency" override is read first, so the ad manager receives it in this update.
        VideoAdsInterval = RemoteSettings.GetInt("Adv_ADFrequency", VideoAdsInterval);
        SetAdvertisingFrequency(ADSManagerFrequency, VideoAdsInterval,interstitialsShowIndex);

        UnlockWGems_GemsStep = RemoteSettings.GetInt("UnlockWithGems_GemsStep", UnlockWGems_GemsStep);
        UnlockWGems_MaxMultiplier = RemoteSettings.GetInt("UnlockWithGems_MaxMultiplier", UnlockWGems_MaxMultiplier);
        UnlockWGems_GemsStepMultiplier = RemoteSettings.GetInt("UnlockWithGems_GemsStep_Multiplier", UnlockWGems_GemsStepMultiplier);
        SetUnlockWithGemsParameters();

        // Each run on an outdated build queues another newAppVersion item, whether it comes from
        // Awake or from a later Updated event.
        if (!isAppUpdated())
        {
            SetAppUpdateMessage(isAppUpdateMandatory);
        }

       



        // Only the values read back in LoadLocalRemmoteSetting are saved. Ad frequency, video
        // interval, interstitial index, release numbers, gift and unlock parameters start from
        // their inspector or field values on each launch until a fetch supplies them.
        SaveRemoteSettingsLocally();
    }



    /// <summary>
    /// The build counts as outdated only when the published number is strictly greater. For
    /// example, 1.2 vs 1.3 gives false, and 1.3 vs 1.3 gives true.
    /// </summary>
    public bool isAppUpdated()
    {
        if (ActualReleaseNumber < LatestAppReleaseNumber)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void SaveRemoteSettingsLocally()
    {
        ObscuredPrefs.SetString("AppStoreLink", AppStoreLink);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowRealADS", ShowRealADS);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowBottomBanner", ShowBottomBanner);
        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowInterstitials", ShowInterstitials);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "CheckPointGemsStep", CheckPointGemsStep);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "CheckPointMaxGemCost", CheckPointMaxGemCost);

        ObscuredPrefs.SetBool(RemoteSettingsPrefixString + "ShowVideoAds", ShowVideoAds);
        ObscuredPrefs.SetInt(RemoteSettingsPrefixString + "VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);


    }

    /// <summary>
    /// Each read falls back to the field's current value, so with nothing saved the inspector or
    /// initializer values stay.
    /// </summary>
    void LoadLocalRemmoteSetting()
    {
        AppStoreLink = ObscuredPrefs.GetString("AppStoreLink", AppStoreLink);
        ADSRewardedChestButton_IntervalMinutes = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "ADSRewardedChestButton_IntervalMinutes", ADSRewardedChestButton_IntervalMinutes);
        ShowRealADS = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowRealADS", ShowRealADS);
        ShowBottomBanner = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowBottomBanner", ShowBottomBanner);
        ShowInterstitials = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowInterstitials", ShowInterstitials);
        CheckPointGemsStep = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "CheckPointGemsStep", CheckPointGemsStep);
        CheckPointMaxGemCost = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "CheckPointMaxGemCost", CheckPointMaxGemCost);

        ShowVideoAds = ObscuredPrefs.GetBool(RemoteSettingsPrefixString + "ShowVideoAds", ShowVideoAds);
        VideoAdsSecondsOffsetBeforeReset = ObscuredPrefs.GetInt(RemoteSettingsPrefixString + "VideoAdsSecondsOffsetBeforeReset", VideoAdsSecondsOffsetBeforeReset);
    }

    /// <summary>
    /// IDArray[0] carries the mandatory flag as 1 or 0 for the code that displays the item.
    /// </summary>
    void SetAppUpdateMessage(bool isMandatory)
    {
        Debug.Log("SetAppUpdateMessage ActualReleaseNumber="+ActualReleaseNumber.ToString() + " LatestAppReleaseNumber: " + LatestAppReleaseNumber.ToString());
        ContentAvailableItem newAppVersion = new ContentAvailableItem();

        newAppVersion.type = ContentAvailableType.newAppVersion;
        newAppVersion.IDArray = new int[1];
        newAppVersion.IDArray[0] = isMandatory? 1:0;
        newAppVersion.Reason = ContentAvailabilityReason.RemoteNews;
        NewContentsAvailableGeneralManager.current.AddContentAvailable(newAppVersion);
    }


    /// <summary>
    /// Forwards the banner frequency, video-ad interval and interstitial index, in that order, to
    /// AdvertisingManager.
    /// </summary>
    void SetAdvertisingFrequency(float freq,int interval,int InterstitialIndex)
    {
        Debug.Log("SetAdvertisingFrequency to: " + freq.ToString() + " VideoAdsInterval:"+ interval.ToString());
        AdvertisingManager.current.SetBannerFrequency(freq);
        AdvertisingManager.current.SetVideoAdsInterval(interval);
        AdvertisingManager.current.SetInterstitialShowIndex(InterstitialIndex);


    }

    void SetGiftManagerParameters()
    {
        Debug.Log("SetGiftManagerParameters to:Gift_GemsStep " + Gift_GemsStep.ToString() + " Gift_DailyIntervalMinutes:" + Gift_DailyIntervalMinutes.ToString()+ " Gift_DailyExpireMinutes:" + Gift_DailyExpireMinutes.ToString());
        GiftsManager.current.UseRemoteSettingsToUpdateParameters(Gift_GemsStep,Gift_DailyIntervalMinutes,Gift_DailyExpireMinutes);
    }

    void SetUnlockWithGemsParameters()
    {

        UnlockWithGemsManager.current.UpdateFromRemoteSettings(UnlockWGems_GemsStep, UnlockWGems_MaxMultiplier, UnlockWGems_GemsStepMultiplier);
    }
}
