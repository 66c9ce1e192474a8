/*
 * Runs a rewarded-video button. Pressing it locks the button, subscribes GiveReward to
 * AdvertisingManager's finish notification and requests a video. GiveReward grants BoltsToGive
 * through DynamicCanvasSystemManager on success, or schedules a readiness re-check on failure, and
 * unsubscribes itself either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardeBoltsBtnPrefabManager : MonoBehaviour {

    [SerializeField]
    private Button myButton;

    [SerializeField]
    private int BoltsToGive;

    public void AskForRewardedBolts_BTN()
    {
        Debug.Log("RewardeBoltsBtnPrefabManager ASKED");

        PlayRewardedAds();
    }

    private void OnEnable()
    {
      // Each enable sets the button from ad readiness; after a successful reward, nothing else in
      // this class unlocks it.
      myButton.interactable = isRewardedBoltsAvailable();
    }

    private void OnDisable()
    {
      // Drops a pending handler so that a video finishing while this object is disabled grants
      // nothing here.
      AdvertisingManager.NotifyRewardedVideoFinish -= GiveReward;
    }

    private bool isRewardedBoltsAvailable()
    {
        return  AdvertisingManager.current.isVideoAdsReady();
    }

    private void PlayRewardedAds()
    {
        // Subscribed per request and removed in GiveReward or when the request is refused, so one
        // video grants at most one reward.
        AdvertisingManager.NotifyRewardedVideoFinish += GiveReward;
        myButton.interactable = false;
        // StartCoroutine runs the body up to its first yield at once, so the video request and any
        // handler removal happen before the analytics call.
        StartCoroutine(RewardedAdsChest_BTN_Actions());
        InternalAnalyticsManager.current.AskForRewardedADSGiftChest();
    }

    private IEnumerator RewardedAdsChest_BTN_Actions()
    {
        if(AdvertisingManager.current.RequestRewardedVideoAD())
        {
          Debug.Log("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");

        }
        else
        {
          // Request refused: the handler is dropped, the button stays locked and is re-evaluated
          // after 5 seconds.
          AdvertisingManager.NotifyRewardedVideoFinish -= GiveReward;
          Invoke("ActivateButton",5);
          Debug.Log("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
        }

        yield return null;

    }

    private void ActivateButton()
    {
      // Re-checks readiness instead of forcing the button on, so the button stays locked while no
      // video is ready.
      myButton.interactable = isRewardedBoltsAvailable();
    }

    private void GiveReward(bool canGive)
    {

      if(canGive)
      {
        Debug.Log("RewardedAdsChest_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");
        DynamicCanvasSystemManager.current.FireAnimate_Add_Resource_0_Event(BoltsToGive , 1.3f);
      }
      else
      {
          // A skipped or failed video gets the button re-checked after 15 seconds.
          Invoke("ActivateButton",15);
          Debug.Log("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
      }
      AdvertisingManager.NotifyRewardedVideoFinish-= GiveReward;
    }

}
