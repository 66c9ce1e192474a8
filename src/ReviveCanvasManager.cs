/*
 * Runs the revive offer shown after a fail. OpenCanvas stores the lives count, colours the life
 * icons, picks which paid revive button to show, and starts a countdown that ticks each second
 * with a sound, a haptic and a shrinking circle. Paying with a revive, bolts or a rewarded ad
 * stops the countdown and runs CanReviveNow, which locks the window, blinks one life off and calls
 * Revive_BTN_YES. Closing, or the countdown running out while still counting, leads to Close_BTN,
 * which declines through Revive_BTN_NO. ShouldCountDown tells the countdown's end whether it
 * stopped by time or by a choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ReviveCanvasManager : MonoBehaviour
{
    private AppStatesManager mAppStatesManager;

    [SerializeField] private Canvas mCanvas;
    [SerializeField] private GameObject ReviveWindow_GO;

    Tween CountDownTween;
    [SerializeField] private Image CountDownCircle;
    [SerializeField] private TextMeshProUGUI CountDownTime_TMP;
    [SerializeField] private GameObject CountDownPanel;
    [SerializeField] private AudioSource CountDownSound;

    [SerializeField] private Image Life1;
    [SerializeField] private Image Life2;
    [SerializeField] private Image Life3;

    [SerializeField] private Color LifeONColor;
    [SerializeField] private Color LifeOFFColor;

    [SerializeField] private Button Close_Button;
    [SerializeField] private Button ReviveWithAds_Button;
    [SerializeField] private Button ReviveWithLife_Button;
    [SerializeField] private Button ReviveWithBolt_Button;

    [SerializeField] private GeometryButtonDisabler ReviveWithAds_Button_Disabler;
    [SerializeField] private GeometryButtonDisabler ReviveWithLife_Button_Disabler;
    [SerializeField] private GeometryButtonDisabler ReviveWithBolt_Button_Disabler;

    [SerializeField] private TextMeshProUGUI ReviveWithBoltValueText_TMP;
    /// <summary>
    /// Bolt price of one revive: checked against resource 0 when the window opens, subtracted on
    /// purchase, and shown on the bolt button.
    /// </summary>
    private int BoltsToRevive = 300;

    /// <summary>
    /// Set by OpenCanvas; decides how many icons are lit and which icon blinks on revive.
    /// </summary>
    private int ReviveLives;
    /// <summary>
    /// True only while a countdown is running; StopCountDown and CanReviveNow clear it, and that is
    /// how TryToClose tells a timeout from a stop.
    /// </summary>
    private bool ShouldCountDown;
    /// <summary>
    /// Whole seconds to count; each second is run as 40 steps of 0.025 seconds.
    /// </summary>
    [SerializeField] private int SecondsToCount;
    private int SecondsRemaining;

    private bool CanBlinkLife = true;

    /// <summary>
    /// Clears coroutines, pending invokes and the static ad callback, so a late ad result cannot
    /// reach a disabled window.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        CancelInvoke();
        AdvertisingManager.NotifyRewardedVideoFinish -= ReviveWithADNow;
    }

    void Awake()
    {
        // m_AppController.current must already be set when this Awake runs.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        // The canvas object is switched on once here; after that it is shown and hidden only
        // through mCanvas.enabled.
        mCanvas.gameObject.SetActive(true);
        CloseCanvas();
    }

    void OpenWindow()
    {
        StartCountDown();
    }

    public void OpenCanvas(int lives)
    {
        ReviveLives = lives;
        mCanvas.enabled = true;
        InitWindow();
        OpenWindow();
        ReviveWindow_GO.transform.DOShakePosition(0.25f, new Vector3(5f, 35f, 0f), 11, 90f, false, true);
        InGameTimeScaleManager.current.GameStatusTimeChange(1f, false, false);
        HyperGameSummaryInfoCanvasManager.current.ShowCanvas(HyperGameSummaryInfoCanvasManagerState.Revive);
        // Blocks the back action while the offer is open; hideCanvas lifts it.
        mAppStatesManager.cannotGoToBackState = true;
    }

    void InitWindow()
    {
        // A count of 0, or any value above 3, falls to default and leaves all three icons off.
        switch (ReviveLives)
        {
            case 1:
                {
                    Life1.color = LifeONColor;
                    Life2.color = LifeOFFColor;
                    Life3.color = LifeOFFColor;
                }
                break;
            case 2:
                {
                    Life1.color = LifeONColor;
                    Life2.color = LifeONColor;
                    Life3.color = LifeOFFColor;
                }
                break;
            case 3:
                {
                    Life1.color = LifeONColor;
                    Life2.color = LifeONColor;
                    Life3.color = LifeONColor;
                }
                break;

            default:
                {
                    Life1.color = LifeOFFColor;
                    Life2.color = LifeOFFColor;
                    Life3.color = LifeOFFColor;
                }
                break;
        }

        CanBlinkLife = true;
        Close_Button.interactable = true;

        ReviveWithAds_Button.gameObject.SetActive(true);
        // Without a ready video the ad button stays visible but disabled, and a new rewarded ad
        // request is made.
        if (AdvertisingManager.current.isVideoAdsReady())
        {
            ReviveWithAds_Button.interactable = true;
        }
        else
        {
            ReviveWithAds_Button.interactable = false;
            AdvertisingManager.current.ForceRewardedAdsRequest();
        }

        // Owned revives show the enabled life button. Otherwise, having at least BoltsToRevive
        // bolts (300 of 300 is enough) shows the enabled bolt button. Failing both, the life
        // button is shown disabled.
        if (MyDataManager.playerResources.Revive > 0)
        {
            ReviveWithLife_Button.gameObject.SetActive(true);
            ReviveWithBolt_Button.gameObject.SetActive(false);
            ReviveWithLife_Button_Disabler.EnableMe(true);
            ReviveWithBolt_Button_Disabler.EnableMe(false);
        }
        else
        {
            if (MyDataManager.playerResources.GetResource_0() >= BoltsToRevive)
            {
                ReviveWithLife_Button.gameObject.SetActive(false);
                ReviveWithBolt_Button.gameObject.SetActive(true);
                ReviveWithLife_Button_Disabler.EnableMe(false);
                ReviveWithBolt_Button_Disabler.EnableMe(true);
            }
            else
            {
                ReviveWithLife_Button.gameObject.SetActive(true);
                ReviveWithBolt_Button.gameObject.SetActive(false);
                ReviveWithLife_Button_Disabler.EnableMe(false);
                ReviveWithBolt_Button_Disabler.EnableMe(false);
            }
        }
        ReviveWithBoltValueText_TMP.text = BoltsToRevive.ToString();
    }

    public void CloseCanvas()
    {
        CanBlinkLife = false;
        hideCanvas();
    }

    void hideCanvas()
    {
        // Besides stopping the countdown, this unsubscribes the ad callback so a later video
        // result cannot start a revive.
        StopCountDown();
        mCanvas.enabled = false;
        mAppStatesManager.cannotGoToBackState = false;
        AdvertisingManager.NotifyRewardedVideoFinish -= ReviveWithADNow;
    }

    public void Close_BTN()
    {
        // Reached from the close button and from TryToClose when time runs out.
        StopCountDown();

        CanBlinkLife = false;
        inGameLoaderManager.current.OpenCanvas();

        GameSceneController.current.Revive_BTN_NO();
        HyperGameSummaryInfoCanvasManager.current.HideCanvas();
    }

    public void ReviveWithBolt_BNT()
    {
        StopCountDown();

        // The price is subtracted and saved before the revive starts.
        MyDataManager.playerResources.UpdateResource_0(-BoltsToRevive);
        MyDataManager.current.SavePlayerResources();

        CanReviveNow();
    }

    public void ReviveWithLife_BTN()
    {
        StopCountDown();

        // One owned revive is used and saved before the revive starts.
        MyDataManager.playerResources.Revive--;
        MyDataManager.current.SavePlayerResources();

        CanReviveNow();
    }

    public void ReviveWithRewardedAds_BTN()
    {
        StopCountDown();
        // Disabled at once so repeated taps cannot subscribe the ad callback more than once.
        ReviveWithAds_Button.interactable = false;
        PlayRewardedAds();
    }

    void PlayRewardedAds()
    {
        // Subscribed before the request so the result is caught; ReviveWithADNow unsubscribes
        // itself after any result.
        AdvertisingManager.NotifyRewardedVideoFinish += ReviveWithADNow;

        ReviveWithAds_Button.interactable = false;

        StartCoroutine(RewardedAReviveWithADS_BTN_Actions());
        InternalAnalyticsManager.current.AskForRewardedADSGiftChest();
    }
    IEnumerator RewardedAReviveWithADS_BTN_Actions()
    {
        // Only logs whether the video started; the revive itself arrives later through
        // NotifyRewardedVideoFinish.
        if (AdvertisingManager.current.RequestRewardedVideoAD())
        {
            Debug.Log("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");
        }
        else
        {
            Debug.Log("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
        }
        yield return null;
    }

    void ActivateButton()
    {
        ReviveWithAds_Button.interactable = true;
    }

    void ReviveWithADNow(bool canGive)
    {
        if (canGive)
        {
            Debug.Log("ReviveWithADNow: OK REVIVE THE USER!!!");
            CanReviveNow();
        }
        else
        {
            Debug.Log("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
        }
        // Unsubscribing after either outcome means one ad request handles at most one result.
        AdvertisingManager.NotifyRewardedVideoFinish -= ReviveWithADNow;
    }

    /// <summary>
    /// Locks every purchase path and the close button, so nothing can pay again or decline while
    /// the revive animation plays.
    /// </summary>
    void CanReviveNow()
    {
        ShouldCountDown = false;
        HyperGameSummaryInfoCanvasManager.current.HideCanvas();

        ReviveWithAds_Button.gameObject.SetActive(false);
        CountDownCircle.gameObject.SetActive(false);
        ReviveWithAds_Button.interactable = false;
        ReviveWithLife_Button_Disabler.EnableMe(false);
        ReviveWithBolt_Button_Disabler.EnableMe(false);
        Close_Button.interactable = false;

        StartCoroutine(CanReviveActions());
    }

    IEnumerator CanReviveActions()
    {
        Image lifeToBlink = null;
        // Picks the icon of the last lit life, Life3 for 3 lives and Life1 for 1, and uses Life1
        // for any other count.
        switch(ReviveLives)
        {
            case 1:
                {
                    lifeToBlink = Life1;
                }
                break;
            case 2:
                {
                    lifeToBlink = Life2;
                }
                break;
            case 3:
                {
                    lifeToBlink = Life3;
                }
                break;

            default:
                {
                    lifeToBlink = Life1;
                }
                break;
        }
        // Off, on, then off again over about 0.5 seconds, so one life shows as spent before the
        // scene controller revives the player.
        lifeToBlink.color = LifeOFFColor;
        yield return new WaitForSeconds(0.2f);
        lifeToBlink.color = LifeONColor;
        yield return new WaitForSeconds(0.2f);
        lifeToBlink.color = LifeOFFColor;
        yield return new WaitForSeconds(0.1f);
        GameSceneController.current.Revive_BTN_YES();
        yield return null;
    }

    Coroutine CountDownRoutine;

    void StartCountDown()
    {
        // The handle lets StopCountDown stop this exact coroutine.
        CountDownRoutine = StartCoroutine(CountDownCycle());
    }

    IEnumerator CountDownCycle()
    {
        CountDownCircle.gameObject.SetActive(true);
        ShouldCountDown = true;
        SecondsRemaining = SecondsToCount;
        float currentSecond;
        float currentCountdown = SecondsToCount;
        // Runs to the end only when the time is up; a purchase or a close stops it in StopCountDown.
        while (ShouldCountDown && (SecondsRemaining > 0))
        {
            currentSecond = 1;
            CountDownTime_TMP.text = SecondsRemaining.ToString();
            // ignoreListenerPause keeps the tick audible even while AudioListener.pause is set.
            CountDownSound.ignoreListenerPause = true;
            CountDownSound.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
            CountDownSound.Play();
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactLight);
            // The previous punch is killed and the scale restored, so punches from consecutive
            // ticks do not stack.
            CountDownTween.Kill();
            CountDownPanel.transform.localScale = new Vector3(1f, 1f, 1f);
            CountDownTween = CountDownPanel.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.35f, 3, 1f);
            ReviveWithAds_Button.transform.localScale = new Vector3(1f, 1f, 1f);
            ReviveWithAds_Button.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.35f, 5);
            while (currentSecond>0)
            {
                // Fill falls from 1 to 0 over the whole countdown: with SecondsToCount 5, after
                // 2.5 seconds currentCountdown is 2.5 and fill is 1 - (5 - 2.5) / 5 = 0.5.
                CountDownCircle.fillAmount = 1 - ((SecondsToCount - currentCountdown) / SecondsToCount);
                // Both counters drop by 0.025 per step, so one second is 40 steps, and the fill
                // moves by step count rather than by measured time.
                currentSecond -= 0.025f;
                currentCountdown -= 0.025f;
                yield return new WaitForSeconds(0.025f);
            }
            SecondsRemaining--;
            // Shown at the end of each completed second, so it first appears one second after the
            // window opens.
            Close_Button.gameObject.SetActive(true);
        }
        // Reached only when the loop ends by its own condition, since StopCountDown stops the
        // coroutine.
        CountDownTime_TMP.text = "0";
        CountDownCircle.fillAmount = 0f;
        ReviveWithAds_Button.gameObject.SetActive(false);
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Failure);
        TryToClose();
        yield break;
    }

    private void TryToClose()
    {
        // Still true only when time ran out; after a purchase or a close the flag is already false
        // and nothing is declined here.
        if(ShouldCountDown)
        {
            Close_BTN();
        }
    }

    void StopCountDown()
    {
        // Stops the running countdown, so its closing lines (ad button hidden, failure haptic) do
        // not run after a revive or a close.
        ShouldCountDown = false;
        if (CountDownRoutine != null)
        {
            StopCoroutine(CountDownRoutine);
        }
    }

    /// <summary>
    /// Blinks the same icon that CanReviveActions would pick, off and on every 0.2 seconds, for as
    /// long as CanBlinkLife stays true; CloseCanvas and Close_BTN clear the flag.
    /// </summary>
    IEnumerator BlinkLife()
    {
        Image lifeToBlink = null;
        switch (ReviveLives)
        {
            case 1:
                {
                    lifeToBlink = Life1;
                }
                break;
            case 2:
                {
                    lifeToBlink = Life2;
                }
                break;
            case 3:
                {
                    lifeToBlink = Life3;
                }
                break;

            default:
                {
                    lifeToBlink = Life1;
                }
                break;
        }
        while (CanBlinkLife)
        {
            lifeToBlink.color = LifeOFFColor;
            yield return new WaitForSeconds(0.2f);
            lifeToBlink.color = LifeONColor;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
