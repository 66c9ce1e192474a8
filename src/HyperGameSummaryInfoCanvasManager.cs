/*
 * Drives the end-of-run summary canvas: ShowCanvas hides every element, resets the per-show state,
 * records the best score before this show, then enables a different set of texts, sounds and
 * animations for each HyperGameSummaryInfoCanvasManagerState. For a completed level,
 * UpdateBonusSCORE first computes accuracy, the bonus multiplier, speed and coin bonuses and
 * commits them to score and player resources. AccuracyActions then animates the accuracy count-up,
 * reveals medals and bonus texts as thresholds pass, and finally releases input. ShowNewRecordText
 * counts the best-score text up to the new value, and HideCanvas stops every running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using TMPro;

public class HyperGameSummaryInfoCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the instance, assigned in Awake; if several instances exist, the last one
    /// to wake is kept.
    /// </summary>
    public static HyperGameSummaryInfoCanvasManager current;

    /// <summary>
    /// Read in the Revive branch to hide the completion line in endless mode.
    /// </summary>
    AppStatesManager mAppStatesManager;

    [SerializeField] Canvas mCanvas;

    [SerializeField] TextMeshProUGUI HyperPercentCompleted_TMP;
    [SerializeField] TextMeshProUGUI HyperNewRecord_TMP;
    [SerializeField] TextMeshProUGUI HyperBestRecord_TMP;
    [SerializeField] TextMeshProUGUI HyperTapToAction_TMP;
    [SerializeField] GameObject NewRecordElementContainer;
    [SerializeField] GameObject RaycastBlockingPanel;

    [SerializeField] TextMeshProUGUI AccuracyText_TMP;
    [SerializeField] Image Medal_Gold;
    [SerializeField] Image Medal_Silver;
    [SerializeField] Image Medal_Bronze;
    /// <summary>
    /// Medal thresholds in percent; bronze and silver need accuracy strictly above their value,
    /// gold needs accuracy at or above its value.
    /// </summary>
    [SerializeField] int BronzeMedalPercent = 60;
    [SerializeField] int SilverMedalPercent = 80;
    [SerializeField] int GoldMedalPercent = 100;
    [SerializeField] AudioSource MedalSound_A;
    [SerializeField] TextMeshProUGUI SpeedBonus_Label_TMP;
    [SerializeField] TextMeshProUGUI SpeedBonus_Value_TMP;
    [SerializeField] TextMeshProUGUI CoinBonus_Label_TMP;
    [SerializeField] TextMeshProUGUI CoinBonus_Value_TMP;

    [SerializeField] AudioSource NewRecordSound;
    [SerializeField] AudioSource CanvasOpenGenericSound;

    /// <summary>
    /// Bonus values from UpdateBonusSCORE, shown and applied after being multiplied by a
    /// multiplier.
    /// </summary>
    int SpeedBonus = 0;
    int CoinBonus = 0;

    /// <summary>
    /// Multiplier actually applied to score and resources (0 to 3), derived from the final accuracy
    /// and also stored as the level medal.
    /// </summary>
    int BonusMultiplier = 0;

    /// <summary>
    /// Multiplier shown in the bonus texts while the accuracy count-up runs; it climbs 0, 1, 2, 3
    /// as each medal appears and ends equal to BonusMultiplier.
    /// </summary>
    int TempBonusMultiplier = 0;

    float Accuracy = 0f;

    /// <summary>
    /// Best score captured when the canvas opens, before any bonus is added, so new-record
    /// count-ups start from the old value.
    /// </summary>
    int PreviousBestRecord;
    /// <summary>
    /// Set only by UpdateBonusSCORE when the bonus-updated session score beats the record.
    /// </summary>
    bool isNewRecord = false;

    //--------------------------------------------------------------
    void Awake()
    {
        current = this;

        // Needs m_AppController.current to exist already when this Awake runs.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();

        InitMe();
    }

    //Similar to Start but we can control its call order by calling it from elsewhere
    void InitMe()
    {
        HideCanvas();
    }

    //--------------------------------------------------------------
    public void ShowCanvas(HyperGameSummaryInfoCanvasManagerState ShowState)
    {
        // Fills the completion text before the state branches decide whether it is visible; the
        // LevelCompleted path overwrites it with accuracy.
        HyperPercentCompleted_TMP.text = HyperScoreManager.current.GetLevelCompletitionPercentage().ToString("F0") + "%\nCOMPLETED";

        // Every element starts hidden so each state branch shows only what it turns on.
        HyperPercentCompleted_TMP.gameObject.SetActive(false);
        HyperNewRecord_TMP.gameObject.SetActive(false);
        NewRecordElementContainer.SetActive(false);
        HyperBestRecord_TMP.gameObject.SetActive(false);
        HyperTapToAction_TMP.gameObject.SetActive(false);

        AccuracyText_TMP.gameObject.SetActive(false);
        Medal_Gold.gameObject.SetActive(false);
        Medal_Silver.gameObject.SetActive(false);
        Medal_Bronze.gameObject.SetActive(false);
        SpeedBonus_Label_TMP.gameObject.SetActive(false);
        SpeedBonus_Value_TMP.gameObject.SetActive(false);
        CoinBonus_Label_TMP.gameObject.SetActive(false);
        CoinBonus_Value_TMP.gameObject.SetActive(false);

        // Blocks input while the summary builds; GameReady, Revive and GameOver release it at
        // once, LevelCompleted only when AccuracyActions ends.
        RaycastBlockingPanel.SetActive(true);

        // Clears values from any previous show so they don't carry into this one.
        SpeedBonus = 0;
        CoinBonus = 0;
        BonusMultiplier = 0;

        TempBonusMultiplier = 0;

        Accuracy = 0f;
        isNewRecord = false;

        // Taken before the switch, so in LevelCompleted it still holds the record from before
        // UpdateBonusSCORE updates it.
        PreviousBestRecord = HyperScoreManager.current.GetCurrentSessionScoreRecord();

        switch (ShowState)
        {
            case HyperGameSummaryInfoCanvasManagerState.GameReady:

                HyperPercentCompleted_TMP.gameObject.SetActive(false);
                
                HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;
                HyperBestRecord_TMP.gameObject.SetActive(true);

                HyperTapToAction_TMP.text = "SLIDE TO PLAY";
                HyperTapToAction_TMP.gameObject.SetActive(true);

                if (HyperScoreManager.current.IsSessionScoreRecord())
                    StartCoroutine(ShowNewRecordText(false, false));

                RaycastBlockingPanel.SetActive(false);

                break;

            case HyperGameSummaryInfoCanvasManagerState.Revive:

                HyperPercentCompleted_TMP.gameObject.SetActive(true);
                // Punch-scales the completion text by 0.2 on each axis over 0.76 s with 3
                // vibrations.
                HyperPercentCompleted_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1.0f).SetEase(Ease.OutBounce);
                
                HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;
                HyperBestRecord_TMP.gameObject.SetActive(true);

                HyperTapToAction_TMP.text = "TAP TO RETRY";
                HyperTapToAction_TMP.gameObject.SetActive(true);

                // Set again here with the same percentage as at the top of ShowCanvas.
                HyperPercentCompleted_TMP.text = HyperScoreManager.current.GetLevelCompletitionPercentage().ToString("F0") + "%\nCOMPLETED";

                // Endless runs show no completion percentage, so the line is hidden again right
                // after being enabled.
                if (mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Endless)
                    HyperPercentCompleted_TMP.gameObject.SetActive(false);

                if (HyperScoreManager.current.IsTemporarySessionRecord())
                    StartCoroutine(ShowNewRecordText(true, true));

                RaycastBlockingPanel.SetActive(false);

                break; 

            case HyperGameSummaryInfoCanvasManagerState.GameOver:

                HyperPercentCompleted_TMP.gameObject.SetActive(true);
                HyperPercentCompleted_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1.0f).SetEase(Ease.OutBounce);
                
                HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;
                HyperBestRecord_TMP.gameObject.SetActive(true);

                HyperTapToAction_TMP.text = "TAP TO RETRY";
                HyperTapToAction_TMP.gameObject.SetActive(true);

                // ignoreListenerPause lets the sound play even while AudioListener.pause is set; a
                // lower random pitch (0.65 to 0.75) than the level-completed case.
                CanvasOpenGenericSound.ignoreListenerPause = true;
                CanvasOpenGenericSound.pitch = Random.Range(0.65f, 0.75f);
                CanvasOpenGenericSound.Play();

                if (isNewRecord)
                    StartCoroutine(ShowNewRecordText(true, false));

                RaycastBlockingPanel.SetActive(false);

                break; 

            case HyperGameSummaryInfoCanvasManagerState.LevelCompleted:

                HyperPercentCompleted_TMP.gameObject.SetActive(true);
                HyperPercentCompleted_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.96f, 7, 1.0f).SetEase(Ease.OutBounce);

                HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;
                HyperBestRecord_TMP.gameObject.SetActive(true);

                HyperPercentCompleted_TMP.text = "0%\nACCURACY";

                // Must run before AccuracyActions starts, because the coroutine reads Accuracy,
                // SpeedBonus, CoinBonus, BonusMultiplier and isNewRecord.
                UpdateBonusSCORE();
                StartCoroutine(AccuracyActions());

                // TempBonusMultiplier is still 0 here, so both rows first read "(x0)" and "+0"
                // until the count-up passes the bronze threshold.
                SpeedBonus_Label_TMP.text = "Speed Bonus (x" + TempBonusMultiplier + ")";
                SpeedBonus_Value_TMP.text = "+" + SpeedBonus * TempBonusMultiplier;
                SpeedBonus_Label_TMP.gameObject.SetActive(true);
                SpeedBonus_Value_TMP.gameObject.SetActive(true);

                CoinBonus_Label_TMP.text = "Extra Coins (x" + TempBonusMultiplier + ")";
                CoinBonus_Value_TMP.text = "+" + CoinBonus * TempBonusMultiplier;
                CoinBonus_Label_TMP.gameObject.SetActive(true);
                CoinBonus_Value_TMP.gameObject.SetActive(true);

                CanvasOpenGenericSound.ignoreListenerPause = true;
                CanvasOpenGenericSound.pitch = Random.Range(1f, 1.1f);
                CanvasOpenGenericSound.Play();

                break;

            case HyperGameSummaryInfoCanvasManagerState.EndlessGameOver:

                HyperPercentCompleted_TMP.gameObject.SetActive(false);
                
                HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;
                HyperBestRecord_TMP.gameObject.SetActive(true);

                HyperTapToAction_TMP.text = "TAP TO RETRY";
                HyperTapToAction_TMP.gameObject.SetActive(true);

                CanvasOpenGenericSound.ignoreListenerPause = true;
                CanvasOpenGenericSound.pitch = Random.Range(1f, 1.1f);
                CanvasOpenGenericSound.Play();

                if (HyperScoreManager.current.IsSessionScoreRecord())
                    StartCoroutine(ShowNewRecordText(true, false));

                break;
            default:
                Debug.LogError("HyperGameSummaryInfoCanvasManager HyperGameSummaryInfoCanvasManagerState NOT FOUND!");
                break;
        }

        // The canvas is shown only after its contents are set up for the chosen state.
        mCanvas.gameObject.SetActive(true);
    }

    //--------------------------------------------------------------
    public void HideCanvas()
    {
        mCanvas.gameObject.SetActive(false);
        // Stops the count-up coroutines so a hidden canvas does not keep updating texts or playing
        // click sounds.
        StopAllCoroutines();
    }

    //---------------------------------------------------------
    void UpdateBonusSCORE()
    {
        //**Acxuracy
        int TakenLevelGates = GameModeManager.current.GetFlagsTakenInThisSession();
        // Accuracy is the share of level gates taken, in percent: 9 of 12 gates gives 75.
        int TotalLevelGates = GameModeManager.current.GetCurrentLevelTotalFlags();

        Accuracy = ((float)TakenLevelGates / (float)TotalLevelGates) * 100f;

        // Needs Accuracy computed first; its result feeds both the stored medal and every bonus
        // below.
        EvaluateBonusMultiplyer();
        UpdateLevelMedal(BonusMultiplier);

        // Sections per millisecond times 1000 gives sections per second, then times sections over
        // 10: 200 sections in 40000 ms gives 0.005, then 5, then 5 × 200 / 10 = 100, truncated to
        // int.
        SpeedBonus = (int)( ( MainCylinderController.current.GetTotalSectionsDrawn() / (GameTimerManager.current.GetTime().TotalMilliseconds)) * 1000 * MainCylinderController.current.GetTotalSectionsDrawn() / 10f );

        CoinBonus = InGameCanvasManager.current.GetCoins();

        // The speed bonus is added before the record check, so a level can become a record through
        // its bonus alone.
        HyperScoreManager.current.UpdateSessionScore(SpeedBonus * BonusMultiplier);
        if (HyperScoreManager.current.IsSessionScoreRecord())
        {
            isNewRecord = true;

            HyperScoreManager.current.UpdateSessionScoreRecord();
        }

        // Coins go to resource 0 multiplied by the final multiplier and are saved at once, before
        // any animation plays.
        MyDataManager.playerResources.UpdateResource_0(CoinBonus * BonusMultiplier);
        MyDataManager.current.SavePlayerResources();

        // Adds the same multiplied speed bonus to the total score.
        HyperScoreManager.current.UpdateTotalScore(SpeedBonus * BonusMultiplier, 0);
    }

    //---------------------------------------------------------
    void UpdateLevelMedal(int medalIndex)
    {
        // The medal is stored for the current mode and the level just played (the summary may open after
        // SetNextLevelIndex has moved the page state on).
        HyperScoreManager.current.SetLevelMedal(GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID,
                                           InGameCanvasManager.current.GetCurrentLevel(),
                                           medalIndex);
    }

    //---------------------------------------------------------
    void EvaluateBonusMultiplyer()
    {
        // Thresholds are checked in rising order so the highest one passed wins: with defaults, 60
        // gives 0, 80 gives 1, 80.5 gives 2 and 100 gives 3.
        BonusMultiplier = 0;

        if (Accuracy > BronzeMedalPercent)
            BonusMultiplier = 1;
        if (Accuracy > SilverMedalPercent)
            BonusMultiplier = 2;
        if (Accuracy >= GoldMedalPercent)
            BonusMultiplier = 3;
    }

    //-------------------------------------------------------
    void UpdateBonusTexts()
    {
        // Called each time a medal appears, so the labels show the new multiplier and the values
        // grow from +0 to the full product in steps.
        SpeedBonus_Label_TMP.text = "Speed Bonus (x" + TempBonusMultiplier + ")";
        SpeedBonus_Value_TMP.text = "+" + SpeedBonus * TempBonusMultiplier;
        SpeedBonus_Label_TMP.gameObject.SetActive(true);
        SpeedBonus_Value_TMP.gameObject.SetActive(true);
        // Punch-scales only x and y, by 0.3 over 0.4 s, to mark the new value.
        SpeedBonus_Value_TMP.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0f), 0.4f, 10, 1.0f);

        CoinBonus_Label_TMP.text = "Extra Coins (x" + TempBonusMultiplier + ")";
        CoinBonus_Value_TMP.text = "+" + CoinBonus * TempBonusMultiplier;
        CoinBonus_Label_TMP.gameObject.SetActive(true);
        CoinBonus_Value_TMP.gameObject.SetActive(true);
        CoinBonus_Value_TMP.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0f), 0.4f, 10, 1.0f);
    }

    //-------------------------------------------------------
    IEnumerator AccuracyActions()
    {
        // Because StartCoroutine runs this up to its first yield before returning, this text
        // replaces the one ShowCanvas set just before.
        HyperPercentCompleted_TMP.text = "ACCURACY \n0%";

        HyperPercentCompleted_TMP.gameObject.SetActive(true);

        float CurrentAccuracy = 0f;

        float ValueToAddStep = 1f;
        float timeToWait = 0.1f;

        bool hasShownBronzeMedal = false;
        bool hasShownSilverMedal = false;
        bool hasShownGoldMedal = false;

        // Step size depends on the remaining gap: over 30 moves by 10, from 5 to 30 by 2, under 5
        // by 1 with a slower tick. For 100 accuracy: 10, 20 … 70, then 72 … 96, then 97 … 100.
        while (CurrentAccuracy < Accuracy)
        {
            float valueToAdd = Accuracy - CurrentAccuracy;

            if (valueToAdd >= 5 && valueToAdd <= 30)
            {
                ValueToAddStep = 2;
                timeToWait = 0.09f;
            }
            else if (valueToAdd < 5)
            {
                ValueToAddStep = 1;
                timeToWait = 0.15f;
            }
            else if (valueToAdd > 30)
            {
                ValueToAddStep = 10;
                timeToWait = 0.09f;
            }
            else
            {
                ValueToAddStep = 15;
                timeToWait = 0.035f;
            }

            CurrentAccuracy += ValueToAddStep;
            HyperPercentCompleted_TMP.text = "ACCURACY \n" + CurrentAccuracy.ToString("F0") + "%";
            mSoundsManager.current.PlayAppSound("ElectricClick");

            // Realtime wait, so the count-up keeps running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(timeToWait);

            //*BRONZE
            if (CurrentAccuracy > BronzeMedalPercent && hasShownBronzeMedal == false)
            {
                TempBonusMultiplier = 1;

                UpdateBonusTexts();
                hasShownBronzeMedal = true;

                ShowBronzeMedal();
            }

            //*SILVER
            else if (CurrentAccuracy > SilverMedalPercent && hasShownSilverMedal == false)
            {
                TempBonusMultiplier = 2;

                UpdateBonusTexts();
                hasShownSilverMedal = true;

                // Each tier pushes the previous medal out before its own drops in, so only one
                // medal stays visible.
                OutBronzeMedal();
                ShowSilverMedal();
            }

            //*GOLD
            else if (CurrentAccuracy >= GoldMedalPercent && hasShownGoldMedal == false)
            {
                TempBonusMultiplier = 3;

                UpdateBonusTexts();
                hasShownGoldMedal = true;

                OutSilverMedal();
                ShowGoldMedal();
            }
        }
        
        // Short pause after the last step so the final medal settles before the rewards are added.
        yield return new WaitForSecondsRealtime(0.35f);

        // Passes the final BonusMultiplier, not TempBonusMultiplier, to the in-game canvas bolt
        // and coin totals.
        InGameCanvasManager.current.AddBolt(SpeedBonus * BonusMultiplier, true);
        InGameCanvasManager.current.AddCoin(CoinBonus * BonusMultiplier, true);

        // The record count-up starts only after the accuracy count-up, from the value saved in
        // PreviousBestRecord.
        if (isNewRecord)
            StartCoroutine(ShowNewRecordText(true, false));

        // Input opens only now, so the player can't leave before the rewards are applied.
        RaycastBlockingPanel.SetActive(false);

        HyperTapToAction_TMP.text = "TAP TO PLAY NEXT";
        HyperTapToAction_TMP.gameObject.SetActive(true);

        yield return null;
    }

    //-------------------------------------------------------
    IEnumerator ShowNewRecordText(bool animated = false, bool isTemporary = false)
    {
        if (animated)
        {
            // Scaled-time wait, unlike the realtime waits in the count-up loops, so it depends on
            // Time.timeScale.
            yield return new WaitForSeconds(0.4f);

            NewRecordSound.ignoreListenerPause = true;
            NewRecordSound.pitch = Random.Range(1.1f, 1.3f);
            NewRecordSound.Play();

            NewRecordElementContainer.gameObject.SetActive(true);
            // Resets the scale because the container may have been left scaled by an earlier
            // tween.
            NewRecordElementContainer.transform.localScale = new Vector3(1, 1, 1);

            // Shakes the badge for 1.5 s with strength 7 and 17 vibrations while the score counts
            // up.
            NewRecordElementContainer.gameObject.transform.DOShakePosition(duration: 1.5f, 
                                                                           strength: 7f,
                                                                           vibrato: 17,
                                                                           randomness: 90,
                                                                           false,
                                                                           true);

            HyperBestRecord_TMP.text = "BEST: " + PreviousBestRecord;

            float CurrentValue = PreviousBestRecord; 

            float ValueToAddStep = 1f;
            float timeToWait = 0.1f;

            int TemporarySessionScore = 0;
            if (isTemporary)
                TemporarySessionScore = HyperScoreManager.current.GetCurrentSessionScore() + InGameCanvasManager.current.GetTotalBolts();
            else
                TemporarySessionScore = HyperScoreManager.current.GetCurrentSessionScore();

            Debug.Log("CurrentValue BEFORE:" + CurrentValue + " CurrentSessionScore:" + HyperScoreManager.current.GetCurrentSessionScore());

            // Same step scheme as the accuracy count-up, with an extra coarse step: a gap over 100
            // moves by 90. From 500 to 700: 590, 680, then by 2 up to 700.
            while (CurrentValue < TemporarySessionScore)
            {
                float valueToAdd = TemporarySessionScore - CurrentValue;

                if (valueToAdd >= 5 && valueToAdd <= 30)
                {
                    ValueToAddStep = 2;
                    timeToWait = 0.09f;
                }
                else if (valueToAdd < 5)
                {
                    ValueToAddStep = 1;
                    timeToWait = 0.15f;
                }
                else if (valueToAdd > 30 && valueToAdd <= 100)
                {
                    ValueToAddStep = 10;
                    timeToWait = 0.07f;
                }
                else
                {
                    ValueToAddStep = 90;
                    timeToWait = 0.015f;
                }

                CurrentValue += ValueToAddStep;
                HyperBestRecord_TMP.text = "BEST: " + CurrentValue.ToString("F0");
                mSoundsManager.current.PlayAppSound("ElectricClick");

                yield return new WaitForSecondsRealtime(timeToWait);
            }

            // Writes the exact target as an integer after the loop, also when no step ran because
            // the target wasn't above the old best.
            HyperBestRecord_TMP.text = "BEST: " + TemporarySessionScore;
        }
        else
        {
            // Non-animated case shows the stored record directly with the badge.
            HyperBestRecord_TMP.text = "BEST: " + HyperScoreManager.current.GetCurrentSessionScoreRecord();
            NewRecordElementContainer.gameObject.SetActive(true);
        }

        yield return null;
    }

    //------------------------------------
    void HideAlMedals()
    {
        Medal_Gold.gameObject.SetActive(false);
        Medal_Silver.gameObject.SetActive(false);
        Medal_Bronze.gameObject.SetActive(false);
    }

    void ShowBronzeMedal()
    {
        // Medals start at local y −400, then bounce up to 60 over 0.25 s while fading in from
        // transparent.
        Medal_Bronze.gameObject.transform.localPosition = new Vector3(Medal_Bronze.gameObject.transform.localPosition.x,
                                                                      -400,
                                                                      Medal_Bronze.gameObject.transform.localPosition.z);

        Medal_Bronze.gameObject.transform.DOLocalMoveY(60, 0.25f)
            .SetEase(Ease.OutBounce);

        Medal_Bronze.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Medal_Bronze.gameObject.GetComponent<Image>().DOFade(1f, 0.15f);
        Medal_Bronze.gameObject.SetActive(true);

        MedalSound_A.ignoreListenerPause = true;
        // The medal sound pitch rises by tier: 0.5 for bronze, 0.75 for silver, 1 for gold.
        MedalSound_A.pitch = 0.5f;
        MedalSound_A.Play();

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);
    }

    void OutBronzeMedal()
    {
        // Exit: moves up to local y 400 and fades out over 0.1 s, then the completion callback
        // deactivates the medal.
        Medal_Bronze.gameObject.transform.DOLocalMoveY(400, 0.1f)
                                .SetEase(Ease.Linear)
                                .OnComplete(HideBronzeMedal);

        Medal_Bronze.gameObject.GetComponent<Image>().DOFade(0, 0.1f);
    }

    void HideBronzeMedal()
    {
        Medal_Bronze.gameObject.SetActive(false);
    }


    void ShowSilverMedal()
    {
        Medal_Silver.gameObject.transform.localPosition = new Vector3(Medal_Silver.gameObject.transform.localPosition.x,
                                                                      -400,
                                                                      Medal_Silver.gameObject.transform.localPosition.z);

        Medal_Silver.gameObject.transform.DOLocalMoveY(60, 0.25f)
            .SetEase(Ease.OutBounce);

        Medal_Silver.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Medal_Silver.gameObject.GetComponent<Image>().DOFade(1f, 0.15f);
        Medal_Silver.gameObject.SetActive(true);

        MedalSound_A.ignoreListenerPause = true;
        MedalSound_A.pitch = 0.75f;
        MedalSound_A.Play();

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);
    }

    void OutSilverMedal()
    {
        Medal_Silver.gameObject.transform.DOLocalMoveY(400, 0.1f)
                                .SetEase(Ease.Linear)
                                .OnComplete(HideSilverMedal);

        Medal_Silver.gameObject.GetComponent<Image>().DOFade(0, 0.1f);
    }

    void HideSilverMedal()
    {
        Medal_Silver.gameObject.SetActive(false);
    }


    void ShowGoldMedal()
    {
        Medal_Gold.gameObject.transform.localPosition = new Vector3(Medal_Gold.gameObject.transform.localPosition.x,
                                                                      -400,
                                                                      Medal_Gold.gameObject.transform.localPosition.z);

        Medal_Gold.gameObject.transform.DOLocalMoveY(60, 0.25f)
            .SetEase(Ease.OutBounce);

        Medal_Gold.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Medal_Gold.gameObject.GetComponent<Image>().DOFade(1f, 0.15f);
        Medal_Gold.gameObject.SetActive(true);

        MedalSound_A.ignoreListenerPause = true;
        MedalSound_A.pitch = 1f;
        MedalSound_A.Play();

        // Gold uses the Success haptic, while bronze and silver use ImpactMedium.
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
    }

    void OutGoldMedal()
    {
        Medal_Gold.gameObject.transform.DOLocalMoveY(400, 0.1f)
                                .SetEase(Ease.Linear)
                                .OnComplete(HideGoldMedal);

        Medal_Gold.gameObject.GetComponent<Image>().DOFade(0, 0.1f);
    }

    void HideGoldMedal()
    {
        Medal_Gold.gameObject.SetActive(false);
    }
    //------------------------------------
}
