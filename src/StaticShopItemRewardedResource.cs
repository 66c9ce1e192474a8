/*
 * Offers a button that plays a rewarded video and, when the ad reports completion, animates a
 * fixed amount of resource 0 into the player's total. GiveReward is hooked onto the static
 * NotifyRewardedVideoFinish event only for the span of one ad. The button stays disabled until a
 * timer re-checks whether an ad is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StaticShopItemRewardedResource : MonoBehaviour {

    [SerializeField]
    private GeometryButtonDisabler mGeometryButtonDisabler;
    [SerializeField]
    private Image ProductIcon;
    [SerializeField]
    AudioSource Resource0Sound;
    [SerializeField]
    private int Resource0ToGive = 100;

    public void AskForRewardedBolts_BTN(){
        Debug.Log("RewardeBoltsBtnPrefabManager ASKED");
        PlayRewardedAds();
    }
    void Start()
    {
        // The button starts enabled only if an ad is ready at that moment.
        mGeometryButtonDisabler.EnableMe(isRewardedBoltsAvailable());    
    }

    void OnEnable(){
       
    }

    void OnDisable(){
        // Unsubscribes so a disabled item is not rewarded for an ad that finishes later.
        AdvertisingManager.NotifyRewardedVideoFinish -= GiveReward;
    }

    private bool isRewardedBoltsAvailable(){
       return AdvertisingManager.current.isVideoAdsReady();
    }

    private void PlayRewardedAds(){
        // Subscribed before the ad is requested so the handler is in place when it finishes. The
        // button is disabled to stop a second request.
        AdvertisingManager.NotifyRewardedVideoFinish += GiveReward;
        mGeometryButtonDisabler.EnableMe(false);    
        StartCoroutine(RewardedAdsChest_BTN_Actions());
        InternalAnalyticsManager.current.AskForRewardedADSGiftChest();
    }

    private IEnumerator RewardedAdsChest_BTN_Actions(){
        if(AdvertisingManager.current.RequestRewardedVideoAD()){
              Debug.Log("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");
        } else {
            // When no ad could be requested, the handler is removed at once and availability is
            // re-checked after five seconds.
            AdvertisingManager.NotifyRewardedVideoFinish -= GiveReward;
            Invoke("ActivateButton",5.0f);
              Debug.Log("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
        }
        
        yield return null;
    }

    private void ActivateButton(){
        mGeometryButtonDisabler.EnableMe(isRewardedBoltsAvailable());   
    }

    /// <summary>
    /// A completed video plays the sound, shakes the icon, fires the add-resource event over 1.3
    /// seconds and re-checks availability after 5 seconds. A skipped or failed video waits 10
    /// seconds instead. The handler always removes itself, so one ad rewards at most once.
    /// </summary>
    private void GiveReward(bool canGive){
        if(canGive){
                  Debug.Log("RewardedAdsChest_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");
                    Resource0Sound.Play();
                    ProductIcon.transform.DOShakePosition(1.3f, new Vector3(15, 35, 0), 17);
                     DynamicCanvasSystemManager.current.FireAnimate_Add_Resource_0_Event(Resource0ToGive, 1.3f);
                    Invoke("ActivateButton",5.0f);
                   
               } else {
                   Invoke("ActivateButton",10.0f);
                    Debug.Log("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
               }
               AdvertisingManager.NotifyRewardedVideoFinish -= GiveReward;
    }
}
