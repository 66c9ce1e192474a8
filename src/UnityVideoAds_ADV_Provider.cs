using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps Unity Ads for interstitial and rewarded video, and reports results back to
/// AdvertisingManager.
/// </summary>
public class UnityVideoAds_ADV_Provider : MonoBehaviour
{
    [SerializeField]
    private string GameID_Android;
    [SerializeField]
    private string GameID_iOS;



    private string gameId;


    // Use this for initialization
    public void Init () {

#if UNITY_IOS
        gameId = GameID_iOS;
#else
        gameId = GameID_Android;	
#endif

        if (Advertisement.isSupported){
            // Test mode is the inverse of the real-ads flag, so ads are test ads unless
            // AdvertisingManager says to show real ones. The game ID is the one of the platform
            // built for (iOS, else Android).
            Advertisement.Initialize (gameId, !AdvertisingManager.current.GetSHOWREALADS());
        }

	}
	
    public void SetGDPRConsent(bool userConsent) {
        //Setup GDPR Consents - GDPR legal
        MetaData gdprMetaData = new MetaData("gdpr");
        if (userConsent)
        {
            gdprMetaData.Set("consent", "true");
        }
        else
        {
            gdprMetaData.Set("consent", "false");
        }
        Advertisement.SetMetaData(gdprMetaData);
    }


    public bool isVideoAdsReady()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// Returns true only when a show was actually started. The ads timer is reset later in the
    /// result callback, not here.
    /// </summary>
    public bool ShowVideoAds()
    {

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleVideoADSShowResult;

        if (Advertisement.IsReady())
        {
            Advertisement.Show(options);
            // AdvertisingManager.current.ResetVideoAdsTimer() executed in HandleVideoADSShowResult()
            return true;
        }
        

        // When the ad is not ready and the SDK is not initialized, it starts initialization again
        // but still reports failure. The caller has to ask again later.
        if (!Advertisement.isInitialized )
        {
            Init(); //try again to init.
            return false;
        }
        return false;
    }

     private void HandleVideoADSShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed - notify analitics..?");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped - notify analitics..?");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show - notify analitics..?");
                break;
        }

        // Reset runs for every result, including skipped and failed, so any attempt to show
        // restarts the interval.
        AdvertisingManager.current.ResetVideoAdsTimer();
    }

    // Starts rewarded ads
    public bool ShowREWARDEDVideoAds()
    {

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleREWARDEDVideoADSShowResult;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo",options);
            return true;
        }
        else if (!Advertisement.isInitialized)
        {
            Init(); //try again to init.
            return false;
        }
        return false;
    }

    /// <summary>
    /// Only Finished grants the reward and restarts the ads timer. Skipped and Failed both report
    /// false so listeners can release the button.
    /// </summary>
    private void HandleREWARDEDVideoADSShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                AdvertisingManager.current.CanGiveReward(true);
                Debug.Log("Video completed - Offer a reward to the player");

                AdvertisingManager.current.ResetVideoAdsTimer();
                break;
            case ShowResult.Skipped:
                AdvertisingManager.current.CanGiveReward(false);
                Debug.LogWarning("Video was skipped - Do NOT reward the player");

                break;
            case ShowResult.Failed:
                AdvertisingManager.current.CanGiveReward(false);
                Debug.LogError("Video failed to show");
                break;
        }
    }



}
