/*
 * Keeps the top bar's bolt and revive counters in step with MyDataManager.playerResources and
 * animates increases. OnEnable subscribes to DynamicCanvasSystemManager events and fills the
 * texts, and OnDisable unsubscribes. An add event first writes and saves the new total. A
 * coroutine then counts the display up from the old value, with a punch-scale tween and a sound on
 * each tick, and ends on the stored total. The bolts, revive and no-ads buttons all go to the shop
 * page state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TopInfoPanel_PrefabManager : MonoBehaviour {

  [SerializeField]
  private TextMeshProUGUI TotalBolts_TMP;

  [SerializeField]
  private TextMeshProUGUI TotalRevive_TMP;
  [SerializeField]
  private Button NoAdsButton;

  [SerializeField]
  private Button ShareButton;

  private Tween ResourceAnimTween;

  [SerializeField]
  private AudioSource Resource_0_Sound;
  [SerializeField]
  private AudioSource Revive_Sound;

  private void InitMe()
  {

    TotalBolts_TMP.text = MyDataManager.playerResources.GetResource_0().ToString();
    TotalRevive_TMP.text = MyDataManager.playerResources.Revive.ToString();

    // Both buttons are optional references; the no-ads button shows only for players without the
    // pro version.
    if(NoAdsButton != null)
        NoAdsButton.gameObject.SetActive(!MyDataManager.playerData.isProVersion);

    if(ShareButton != null)
       ShareButton.gameObject.SetActive(true);
  }


  public void AddBolts_BTN()
  {
    Debug.Log("TopInfoPanel_PrefabManager: AddBolts_BTN()");
    m_AppController.current.BTN_MainMenu("ShopPageState");
  }

  public void AddRevive_BTN()
  {
    Debug.Log("TopInfoPanel_PrefabManager: AddRevive_BTN()");
    m_AppController.current.BTN_MainMenu("ShopPageState");
  }

  public void NoAds_BTN()
  {
    Debug.Log("TopInfoPanel_PrefabManager: NoAds_BTN()");
    m_AppController.current.BTN_MainMenu("ShopPageState");
  }


  public void Share_BTN()
  {
    Debug.Log("TopInfoPanel_PrefabManager: Share_BTN() OK");
    CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);
  }

  private void AnimateAddResource_0(int ResourceToAdd , float animationTime){
    StartCoroutine(AddingResource_0(ResourceToAdd,animationTime));
  }

  private IEnumerator AddingResource_0(int ResourceToAdd,float animationTime)
  {
    // Captured before the update, so the display can count up from the old total while the saved
    // value is already final.
    float CurrentResource = MyDataManager.playerResources.GetResource_0();
    MyDataManager.playerResources.UpdateResource_0(ResourceToAdd);
    MyDataManager.current.SavePlayerResources();
    // The add is always split into 17 ticks. For example, 34 bolts over 1.7 s gives a 0.1 s wait
    // and a step of 2. Zero or negative amounts skip the loop.
    float timeToWait = animationTime/17;
    float ResourceToAddStep = ResourceToAdd *(timeToWait/animationTime);
    float TotalResourceToAdd = ResourceToAdd;

    yield return new WaitForSeconds(0.2f);

    while(TotalResourceToAdd >0)
    {
      CurrentResource +=ResourceToAddStep;
      TotalResourceToAdd -= ResourceToAddStep;
      // Truncation can show a lower number during the count; after the loop, the text is set to
      // the stored total.
      TotalBolts_TMP.text = ((int)CurrentResource).ToString();

      // Both coroutines share this tween. The previous punch is killed and the scale reset to 1,
      // so an interrupted punch doesn't leave the text scaled.
      ResourceAnimTween.Kill();
      TotalBolts_TMP.gameObject.transform.localScale = new Vector3(1f,1f,1f); //TranformForcedToNormal1
      ResourceAnimTween = TotalBolts_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f,0.2f,0.2f),0.46f,3,1).SetEase(Ease.OutBounce);
      Resource_0_Sound.pitch = Random.Range(0.8f, 1.1f);
      Resource_0_Sound.Play();

      yield return new WaitForSeconds(timeToWait);

    }

    TotalBolts_TMP.text = MyDataManager.playerResources.GetResource_0().ToString();

    yield return null;
  }

  private void AnimateAddRevive(int ResourceToAdd , float animationTime){
    StartCoroutine(AddingRevives(ResourceToAdd,animationTime));
  }

  private IEnumerator AddingRevives(int ResourceToAdd,float animationTime)
  {
    float CurrentResource = MyDataManager.playerResources.Revive;
    MyDataManager.playerResources.Revive+=ResourceToAdd;
    MyDataManager.current.SavePlayerResources();
    // Here the tick count follows the amount, and the step works out to 1. For example, 3 revives
    // over 1.5 s gives three 0.5 s ticks with one haptic pulse each. A zero or negative amount
    // gives no ticks.
    float timeToWait = animationTime/ResourceToAdd;
    float ResourceToAddStep = ResourceToAdd *(timeToWait/animationTime);
    float TotalResourceToAdd = ResourceToAdd;

    yield return new WaitForSeconds(0.2f);

    while(TotalResourceToAdd >0)
    {
      CurrentResource +=ResourceToAddStep;
      TotalResourceToAdd -= ResourceToAddStep;
      TotalRevive_TMP.text = ((int)CurrentResource).ToString();

      ResourceAnimTween.Kill();
      TotalRevive_TMP.gameObject.transform.localScale = new Vector3(1f,1f,1f); //TranformForcedToNormal1
      ResourceAnimTween = TotalRevive_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f,0.2f,0.2f),0.46f,3,1).SetEase(Ease.OutBounce);
      Revive_Sound.pitch = Random.Range(0.8f, 1.1f);
      Revive_Sound.Play();
      HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);

      yield return new WaitForSeconds(timeToWait);

    }

    TotalRevive_TMP.text = MyDataManager.playerResources.Revive.ToString();

    yield return null;
  }

  private void ForceRefreshInfo()
  {
      InitMe();
  }

  private void OnEnable()
  {
       DynamicCanvasSystemManager.Animate_Add_Resource_0_Event +=AnimateAddResource_0;
       DynamicCanvasSystemManager.Animate_Add_Revive_Event += AnimateAddRevive;
       // Lets other code re-read the stored resources into the texts without an animation.
       DynamicCanvasSystemManager.ForceRefreshInit_Event += ForceRefreshInfo;

       InitMe();
  }

  private void OnDisable()
  {
     DynamicCanvasSystemManager.Animate_Add_Resource_0_Event -=AnimateAddResource_0;
     DynamicCanvasSystemManager.Animate_Add_Revive_Event -= AnimateAddRevive;
     DynamicCanvasSystemManager.ForceRefreshInit_Event -= ForceRefreshInfo;
  }
}
