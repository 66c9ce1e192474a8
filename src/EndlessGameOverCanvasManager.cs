/*
 * Builds the end-of-run screen for the Endless and Normal game modes, and records the run's
 * results as it does so. ShowCanvas is the entry point. It saves the collected coins and merges or
 * stores the run's score record through ArcadeScoreManager. It reports the session's tracked
 * values to the hyper-challenge system and fills the hyper summary labels. Then it opens either
 * the challenge-completed window or the game-over window. The game-over window builds score rows
 * and runs coroutines that count up the bolts or light the stars. Those coroutines read the fields
 * that ShowCanvas set, so ShowCanvas must run first. The buttons use the same fields to choose
 * between restarting and playing the next level.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndlessGameOverCanvasManager : MonoBehaviour
{

    /// <summary>
    /// Found in Awake on the object that m_AppController.current points to. It gives the current
    /// game mode, the game mode index and back navigation.
    /// </summary>
    AppStatesManager mAppStatesManager;

   [Header("HYPER CHALLENGE")]
    [SerializeField] private Canvas HyperGameOverCanvas;
    [SerializeField] private TextMeshProUGUI HyperCurrentLevel_TMP, HyperCurrentScore_TMP, HyperPercentCompleted_TMP, HyperNewRecord_TMP, HyperBestRecord_TMP,HyperTapToAction_TMP;
    [SerializeField] private Button NoAdsButton;
    [SerializeField] AudioSource NewRecordSound;
    /// <summary>
    /// Set by each ShowCanvas call. A Normal run that is not completed and has this set restarts at
    /// once through DoGameOverActions, and its hyper canvas stays hidden.
    /// </summary>
    bool HasSkippedRevive;

    [Header("NORMAL")]
    [SerializeField] TextMeshProUGUI GameModeTitle_TMP;
    [SerializeField] TextMeshProUGUI GameModeName_TMP;
    [SerializeField] Image HeaderBgPanel;
    [SerializeField] TextMeshProUGUI BoltsScore_TMP;
    [SerializeField] TextMeshProUGUI BestScore_TMP;
    [SerializeField] GameObject CanvasContainerGameOver;
    [SerializeField] HyperChallengeCompletedCanvasManager mHyperChallengeCompletedCanvasManager;
    [SerializeField] GameObject ScoreRowContainer, ScoreRow_GO;
    [SerializeField] GameObject PlayBtn_GO;
    [SerializeField] AudioSource BoltSound;
    /// <summary>
    /// Held so that each count-up step can kill the previous punch before starting a new one, which
    /// keeps the punches from stacking on the label.
    /// </summary>
    Tween ScoreBoltTween;
    Tween PlayBtn_Tween;
    /// <summary>
    /// Kept so that HideCanvas can stop a count-up that is still running.
    /// </summary>
    Coroutine AddingBoltsRoutine;

    GameMode CurrentGameMode;
    /// <summary>
    /// The two gate counts start at -1. In Endless mode ShowCanvas never sets TotalLevelGates, so
    /// it keeps its last value there.
    /// </summary>
    int LevelReached, SectorReached, TotalBolts, MaxCombo, TotalLevelGates = -1, TakenGatesInLevel = -1;
    TimeSpan GameTime;
    float LevelCompletitionPercentage;
    /// <summary>
    /// Flags that mark which score rows are highlighted as best. ShowCanvas resets all of them on
    /// each call except isLevelCompleted, which it assigns directly.
    /// </summary>
    bool isBestScore, isBestSectors,isBestCombo, isBestTime,isBestGatesTaken,isLevelCompleted;
    /// <summary>
    /// Ranges from 0 to 3. It is only above 0 in Normal mode for a completed level.
    /// </summary>
    int StarsToGive;

    [SerializeField] Color Star_ON_Color;
    [SerializeField] Color Star_OFF_Color;
    [SerializeField] AudioSource StarSound;
    [SerializeField] GameObject LevelStarsContainer;
    [SerializeField] TextMeshProUGUI LevelCompletitionPercentageLabel_TMP, LevelCompletitionLabel_TMP;
    [SerializeField] Color LevelCompleted_Color, LevelNOTCompleted_Color;
    [SerializeField] Image Star_1, Star_2, Star_3;
    [SerializeField] GameObject ScoreSummaryContainer;
    [SerializeField] Button Retry_Button, PlayNextLevel_Button,MiniRetry_Button,RewardedResources_Button;

    void Awake()
    {
        // The canvas starts hidden. HideCanvas also stops any stale count-up and closes the
        // challenge-completed window.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        HideCanvas();
    }

    /// <summary>
    /// Resets the bolt label to 0 so that AddingBolts can count up from it. It takes the run time
    /// for the Time rows and rebuilds the rows.
    /// </summary>
    void SetCanvasValues()
    {
        BoltsScore_TMP.text = "0";
        GameTime = GameTimerManager.current.GetTime();
       
        DrawScoreRow();
    }

    /// <summary>
    /// Must run before ShowGameOverWindow, because it fills every field that the window and its
    /// coroutines read. currentLevel is a zero-based index. For Normal mode its value is compared
    /// against the EASY level list of the current game mode.
    /// </summary>
    public void ShowCanvas(string GameModeTitle, string GameModeStringID, int ScoredBolts, int currentLevel, int MaxComboInSession, int CollectedCoins, bool hasSkippedRevive = false)
    {
        HasSkippedRevive = hasSkippedRevive;
        MiniRetry_Button.gameObject.SetActive(false);
        RewardedResources_Button.gameObject.SetActive(true);
        AdvertisingManager.current.HideADmobBanner();

        Debug.Log("EndlessGameOverCanvasManager ShowCanvas_ :" + ScoredBolts + " currentLevel:" + currentLevel + " MaxCombo:" + MaxComboInSession);
        HeaderBgPanel.color = GameModesDataListManager.current.GetGameModeSO(mAppStatesManager.gamePageState.GameModeIndex).GameModeListingColor;


        CurrentGameMode = mAppStatesManager.gamePageState.CurrentGameMode;
        isLevelCompleted = GameSceneController.current.hasReachedTheEndPrefab;
        TotalBolts = ScoredBolts;

        // Coins are added and saved before any score work, so they are kept whichever window opens
        // afterwards.
        MyDataManager.playerResources.UpdateResource_0(CollectedCoins);
        MyDataManager.current.SavePlayerResources();

        LevelReached = currentLevel;
        SectorReached = currentLevel;
        StarsToGive = 0;
        MaxCombo = MaxComboInSession;
    
        GameModeTitle_TMP.text = GameModeTitle;

        // Null when no record exists yet for this group, mode and level. The Endless and Normal
        // branches both handle that case separately.
        ActualScore previousHighScore = ArcadeScoreManager.current.GetHighScore(GameModeStringID, CurrentGameMode, currentLevel);
        BestScore_TMP.gameObject.SetActive(false);
        ActualScore currentScore = new ActualScore();
        currentScore.ScoreGroupStringID = GameModeStringID;
        currentScore.gameMode = CurrentGameMode;

        // These are cleared here because the component is reused between runs. Without this, best
        // markers from a previous run would carry over.
        isBestScore = false;
        isBestSectors = false;
        isBestCombo = false;
        isBestTime = false;
        isBestGatesTaken = false;

        LevelStarsContainer.SetActive(false);
        ScoreSummaryContainer.SetActive(false);
        Retry_Button.gameObject.SetActive(false);
        PlayNextLevel_Button.gameObject.SetActive(false);

        // This session count feeds the Gates row in both modes, the Normal completion percentage
        // and the hyper-challenge Gates parameter.
        TakenGatesInLevel = GameModeManager.current.GetFlagsTakenInThisSession();

        // In Endless mode each field of the stored record keeps the larger of its old and new
        // value, each one checked on its own. For example, with a previous record of 50 bolts and
        // 3 sectors, a run of 40 bolts and 5 sectors stores 50 bolts and 5 sectors, and only
        // isBestSectors is set.
        if (CurrentGameMode == GameMode.Endless)
        {
            ScoreSummaryContainer.SetActive(true);
            Retry_Button.gameObject.SetActive(true);
            GameModeName_TMP.text = "ENDLESS";
            currentScore.percentComplete = 100;
            if (previousHighScore != null)
            {
                if (previousHighScore.score < ScoredBolts)
                {
                    currentScore.score = ScoredBolts;
                    isBestScore = true;
                }
                else
                {
                    currentScore.score = previousHighScore.score;
                }

                if (previousHighScore.EndlessSectors < currentLevel)
                {
                    currentScore.EndlessSectors = currentLevel;
                    isBestSectors = true;
                }
                else
                {
                    currentScore.EndlessSectors = previousHighScore.EndlessSectors;
                }

                if (previousHighScore.MaxCombo < MaxComboInSession)
                {
                    currentScore.MaxCombo = MaxComboInSession;
                    isBestCombo = true;
                }
                else
                {
                    currentScore.MaxCombo = previousHighScore.MaxCombo;
                }

                // In Endless mode a longer run time counts as the better value.
                if (previousHighScore.levelTime < GameTimerManager.current.GetTime())
                {
                    currentScore.levelTime = GameTimerManager.current.GetTime();
                    isBestTime = true;
                }
                else
                {
                    currentScore.levelTime = previousHighScore.levelTime;
                }

                // The merged record goes through IsHighScore when the bolt score itself improved,
                // and through ForceUpdateHighScore otherwise.
                if (isBestScore)
                    ArcadeScoreManager.current.IsHighScore(currentScore);
                else
                    ArcadeScoreManager.current.ForceUpdateHighScore(currentScore);
            }
            else
            {
                // With no previous record, this run's values become the record as they are. The
                // best flags stay false, so no row is highlighted.
                currentScore.score = ScoredBolts;
                currentScore.EndlessSectors = currentLevel;
                currentScore.MaxCombo = MaxComboInSession;
                currentScore.levelTime = GameTimerManager.current.GetTime();

                ArcadeScoreManager.current.IsHighScore(currentScore);
            }

            BestScore_TMP.text = "HIGHSCORE: " + currentScore.score;
        }
        else if (CurrentGameMode == GameMode.Normal)
        {
            // A completed level always counts as 100%. Otherwise the value is the share of gates
            // taken. For example, 6 of 8 gates gives 75. With 0 total gates the float division
            // gives NaN or Infinity instead of throwing.
            TotalLevelGates = GameModeManager.current.GetCurrentLevelTotalFlags();
            if(isLevelCompleted)
            {
                LevelCompletitionPercentage = 100;
            }else
            {
                LevelCompletitionPercentage = ((float)TakenGatesInLevel / (float)TotalLevelGates) * 100;
            }
           
            // All three stars are dimmed first. AnimateStars then lights only as many as
            // StarsToGive, after its delay.
            Star_1.color = Star_OFF_Color;
            Star_2.color = Star_OFF_Color;
            Star_3.color = Star_OFF_Color;



            if (isLevelCompleted)
            {
                LevelCompletitionPercentageLabel_TMP.text = "100%";
                LevelCompletitionLabel_TMP.color = LevelCompleted_Color;
                LevelCompletitionLabel_TMP.text = "COMPLETED";
            }
            else
            {
                // F0 rounds to a whole percent. For example, 2 of 3 gates is 66.67, which is shown
                // as "67%".
                LevelCompletitionPercentageLabel_TMP.text = LevelCompletitionPercentage.ToString("F0") + "%";
                LevelCompletitionLabel_TMP.color = LevelNOTCompleted_Color;
                LevelCompletitionLabel_TMP.text = "COMPLETED";
            }

            // Stars need a completed level and then depend on the gate ratio. All gates gives 3
            // stars, at least 70% gives 2 and less gives 1. For example, 7 of 10 gates is exactly
            // 70 and earns 2 stars, while 6 of 10 earns 1.
            if(!isLevelCompleted)
            {
                StarsToGive = 0;
            }else if(((float)TakenGatesInLevel / (float)TotalLevelGates) * 100 >= 100)
            {
                StarsToGive = 3;
            }else if (((float)TakenGatesInLevel / (float)TotalLevelGates) * 100 < 70)
            {
                StarsToGive = 1;
            }
            else
            {
                StarsToGive = 2;
            }

            LevelStarsContainer.SetActive(true);
            // The next-level button appears only for a completed level that is not the last index
            // of the EASY list. For example, with 10 levels, index 8 gets next level, while index
            // 9 gets Retry_Button again.
            if (!isLevelCompleted)
            {
                Retry_Button.gameObject.SetActive(true);
                PlayNextLevel_Button.gameObject.SetActive(false);
            }
            else if (isLevelCompleted && currentLevel < GameModeManager.current.CurrentGameMode_SO.Levels_EASY_LevelsList.Count - 1)
            {
                Retry_Button.gameObject.SetActive(false);
                PlayNextLevel_Button.gameObject.SetActive(true);
                MiniRetry_Button.gameObject.SetActive(true);
                RewardedResources_Button.gameObject.SetActive(false);
            }
            else if (isLevelCompleted && currentLevel >= GameModeManager.current.CurrentGameMode_SO.Levels_EASY_LevelsList.Count - 1)
            {
                Retry_Button.gameObject.SetActive(true);
                PlayNextLevel_Button.gameObject.SetActive(false);
            }

            // The stored level index is zero-based, so index 0 is shown as "LEVEL 1".
            GameModeName_TMP.text = "LEVEL " + (currentLevel + 1);
            currentScore.score = ScoredBolts;
            currentScore.LevelNumber = currentLevel;
            currentScore.levelStars = StarsToGive;
            currentScore.MaxCombo = MaxComboInSession;
            currentScore.levelTime = GameTimerManager.current.GetTime();
            currentScore.percentComplete = LevelCompletitionPercentage;


            // In Normal mode these comparisons only set the best flags for display. The record
            // passed to IsHighScore holds this run's values, not a merge.
            if (previousHighScore != null)
            {
                Debug.Log("LEVEL previousHighScore.score:" + previousHighScore.score + " isLevelCompleted" + isLevelCompleted);
                if (previousHighScore.score < currentScore.score)
                {
                    isBestScore = true;
                }

                if (previousHighScore.percentComplete < currentScore.percentComplete)
                {
                    isBestGatesTaken = true;
                }

                if (previousHighScore.MaxCombo < currentScore.MaxCombo)
                {
                    isBestCombo = true;
                }

                // In Normal mode a shorter time counts as the better value, the reverse of the
                // Endless rule.
                if (previousHighScore.levelTime > currentScore.levelTime)
                {
                    isBestTime = true;
                }

            }else
            {
                Debug.Log("LEVEL previousHighScore.score: NULL isLevelCompleted" + isLevelCompleted);
            }

            // Stored per level: the level lists read stars and completion from here.
            ArcadeScoreManager.current.IsHighScore(currentScore);
        }


        // MANAGE HYPERCHALLENGE GAME PARAMS
        HyperChallengeSystemGeneralManager.current.ClearTemporaryParamsFromCurrentSession();

        // The session's temporary params were cleared just above, so these values describe only
        // this run. Parameters that do not apply to the mode are sent as 0.
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Score, ScoredBolts);
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Gates, TakenGatesInLevel);
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Combo, MaxComboInSession);

        if(CurrentGameMode == GameMode.Endless)
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.EndlessSector, currentLevel);
        }else
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.EndlessSector, 0);
        }
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Stars,StarsToGive);

        if (isLevelCompleted)
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.LevelsCompleted, 1);
        }else
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.LevelsCompleted, 0);
        }
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.TurboMaxCharge, GameSceneController.current.GetMaxChargesInSession());
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.TurboRelease, GameSceneController.current.GetEnergyDischargeInSession());

        // The session is closed only after all params are added, and the challenge status is read
        // afterwards, so it reflects this run.
        HyperChallengeSystemGeneralManager.current.GameSessionEnd(false);
        Debug.LogWarning("EndlessGameOver GameSessionEnd");
        HyperChallengeInfo hyperInfo = HyperChallengeSystemGeneralManager.current.GetChallengeStatusInfo();

        // The hyper labels and session scores are set up before either window opens, because the
        // not-completed Normal path may restart the game from inside this call.
        InitHyperGameOverCanvas(ScoredBolts, LevelCompletitionPercentage, currentLevel);

        // A completed challenge replaces the game-over window. In that case SetCanvasValues and
        // the count-up coroutines do not run for this run.
        if (hyperInfo != null && hyperInfo.isCompleted)
        {
            ShowChallengeCompletedWindow();
        }
        else
        {
            ShowGameOverWindow();
        }

    }

    /// <summary>
    /// Public so that it can also be called from outside after the challenge-completed window. It
    /// depends on CurrentGameMode, isLevelCompleted and HasSkippedRevive as ShowCanvas left them.
    /// </summary>
    public void ShowGameOverWindow()
    {
        switch (CurrentGameMode)
        {
            case GameMode.Endless:
                SetCanvasValues();
                AddingBoltsRoutine = StartCoroutine(AddingBolts());
                AnimatePlayBtn();
                HyperGameSummaryInfoCanvasManager.current.ShowCanvas(HyperGameSummaryInfoCanvasManagerState.EndlessGameOver);
                HyperGameOverCanvas.gameObject.SetActive(true);
                break;

            case GameMode.Normal:
                SetCanvasValues();
                StartCoroutine(AnimateStars());
                // The star coroutine always runs in Normal mode. The hyper canvas is shown for a
                // completed level, or for a failed level when revive was not skipped.
                if (isLevelCompleted)
                {
                    HyperGameSummaryInfoCanvasManager.current.ShowCanvas(HyperGameSummaryInfoCanvasManagerState.LevelCompleted);
                    HyperGameOverCanvas.gameObject.SetActive(true);
                }
                else if(!HasSkippedRevive)
                {
                    HyperGameSummaryInfoCanvasManager.current.ShowCanvas(HyperGameSummaryInfoCanvasManagerState.GameOver);
                    HyperGameOverCanvas.gameObject.SetActive(true);
                }else
                {
                    // This is the skipped-revive case, in which DoGameOverActions has already
                    // called RE_StartGame_BTN, so the canvas is kept hidden.
                    HyperGameOverCanvas.gameObject.SetActive(false);
                }

                break;
        }
    }

    void ShowChallengeCompletedWindow()
    {
        mHyperChallengeCompletedCanvasManager.OpenCanvas();
    }

    /// <summary>
    /// Stops only the bolt count-up coroutine by its handle. The star coroutine and tweens stop in
    /// OnDisable instead.
    /// </summary>
    public void HideCanvas()
    {
        if (AddingBoltsRoutine != null)
        {
            StopCoroutine(AddingBoltsRoutine);
            AddingBoltsRoutine = null;
        }
        CanvasContainerGameOver.SetActive(false);
        HyperGameOverCanvas.gameObject.SetActive(false);
        mHyperChallengeCompletedCanvasManager.CloseCanvas();
    }

    /// <summary>
    /// Rows are cleared and then instantiated from ScoreRow_GO each time. Endless shows Sectors,
    /// Gates, MaxCombo and Time, and Normal shows Gates, MaxCombo, Time and Score.
    /// </summary>
    void DrawScoreRow()
    {
        ClearScoreRow();

        if (CurrentGameMode == GameMode.Endless)
        {
            GameObject newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            ScoreRowPrefabManager scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("Sectors", SectorReached.ToString(), isBestSectors);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("Gates", TakenGatesInLevel.ToString(), isBestGatesTaken);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("MaxCombo", MaxCombo.ToString(), isBestCombo);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            // Substring(3, 5) cuts minutes and seconds out of the default TimeSpan text. For
            // example, "00:02:35.1234567" becomes "02:35". Hours and days are dropped, and a span
            // with no fraction and only the "hh:mm:ss" form is exactly long enough.
            scoreRow.InitMe("Time", GameTime.ToString().Substring(3, 5), isBestTime);

        }
        else if (CurrentGameMode == GameMode.Normal)
        {
            GameObject newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            ScoreRowPrefabManager scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            // Shown as taken over total, for example "6/8".
            scoreRow.InitMe("Gates", TakenGatesInLevel.ToString() + "/" + TotalLevelGates.ToString(), isBestGatesTaken);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("MaxCombo", MaxCombo.ToString(), isBestCombo);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("Time", GameTime.ToString().Substring(3, 5), isBestTime);

            newRow = Instantiate(ScoreRow_GO, ScoreRowContainer.transform);
            scoreRow = newRow.GetComponent<ScoreRowPrefabManager>();
            scoreRow.InitMe("Score", TotalBolts.ToString(), isBestScore,true);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old rows are still children while
    /// DrawScoreRow adds the new ones.
    /// </summary>
    void ClearScoreRow()
    {
        foreach (Transform row in ScoreRowContainer.transform)
        {
            Destroy(row.gameObject);
        }
    }

    void AnimatePlayBtn()
    {
        // The running pulse is killed and the scale reset before a new endless loop starts,
        // because SetLoops(-1) never ends on its own.
        PlayBtn_Tween.Kill();
        PlayBtn_GO.transform.localScale = new Vector3(1, 1, 1);
        PlayBtn_Tween = PlayBtn_GO.transform.DOPunchScale(new Vector3(0.031f, 0.031f, 0), 6.7f, 3, 1).SetLoops(-1);

    }

    /// <summary>
    /// Counts the bolt label up to TotalBolts with a step size and delay that shrink as fewer bolts
    /// remain. It then reveals the high-score label. For 0 or fewer bolts the loop is skipped and
    /// the label stays at "0".
    /// </summary>
    IEnumerator AddingBolts()
    {
        float timeToWait = 0.1f;
        int boltsToAddStep = 1;
        int BoltsToAdd = TotalBolts;
        int BoltsToFill = 0;


        yield return new WaitForSeconds(0.2f);
        // Each step size can only be used while the remainder is larger than it, so the count
        // lands exactly on TotalBolts. For example, 250 runs as 100, then 10 fifteen times, then 2
        // five times, and ends at 250.
        while (BoltsToAdd > 0)
        {
            if (BoltsToAdd >= 5 && BoltsToAdd <= 20)
            {
                boltsToAddStep = 2;
                timeToWait = 0.05f;
            }
            else if (BoltsToAdd < 5)
            {
                boltsToAddStep = 1;
                timeToWait = 0.07f;
            }
            else if (BoltsToAdd >  200)
            {
                boltsToAddStep = 100;
                timeToWait = 0.001f;
            }
            else
            {
                boltsToAddStep = 10;
                timeToWait = 0.025f;
            }


            // The punch is restarted on every step, so only one scale tween runs on the label at a
            // time.
            ScoreBoltTween.Kill();
            BoltsScore_TMP.gameObject.transform.localScale = new Vector3(1, 1, 1);
            ScoreBoltTween = BoltsScore_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.46f, 3, 1).SetEase(Ease.OutBounce);

            BoltsToFill += boltsToAddStep;
            BoltsToAdd -= boltsToAddStep;
            BoltsScore_TMP.text = BoltsToFill.ToString();
            // A random pitch on each step keeps the repeated bolt sound from sounding the same
            // every time.
            BoltSound.pitch = UnityEngine.Random.Range(1f, 1.25f);
            BoltSound.Play();
            yield return new WaitForSeconds(timeToWait);
        }

        // The high-score label becomes visible only after the count finishes. It shows the Endless
        // highscore text from ShowCanvas unless a new best replaces it.
        BestScore_TMP.gameObject.SetActive(true);

        if (isBestScore)
        {
            mSoundsManager.current.PlayAppSound("Coin1");
            BestScore_TMP.text = "NEW HIGHSCORE!";
            BestScore_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
        }


        yield return null;
    }

    /// <summary>
    /// Lights stars one after another after a short delay, raising the sound pitch for each star.
    /// Star colors and StarsToGive come from ShowCanvas.
    /// </summary>
    IEnumerator AnimateStars()
    {
        yield return new WaitForSeconds(0.35f);
        switch (StarsToGive)
        {
            case 0:
                Star_1.color = Star_OFF_Color;
                Star_2.color = Star_OFF_Color;
                Star_3.color = Star_OFF_Color;
                break;

            case 1:
                Star_1.color = Star_ON_Color;
                Star_1.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(0.65f, 0.75f);
                StarSound.Play();
                break;

            case 2:
                Star_1.color = Star_ON_Color;
                Star_1.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(0.65f, 0.75f);
                StarSound.Play();
                // The waits between stars keep each punch and sound apart, so the player hears and
                // sees them in sequence.
                yield return new WaitForSeconds(0.2f);

                Star_2.color = Star_ON_Color;
                Star_2.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(0.85f, 0.95f);
                StarSound.Play();
                break;

            case 3:
                Star_1.color = Star_ON_Color;
                Star_1.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(0.65f, 0.75f);
                StarSound.Play();
                yield return new WaitForSeconds(0.2f);

                Star_2.color = Star_ON_Color;
                Star_2.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(0.85f, 0.95f);
                StarSound.Play();
                yield return new WaitForSeconds(0.25f);

                Star_3.color = Star_ON_Color;
                Star_3.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);
                StarSound.pitch = UnityEngine.Random.Range(1f, 1.1f);
                StarSound.Play();
                break;

        }

        yield return null;
    }

    #region ALL_BTN
    /// <summary>
    /// Leaves through the app state manager's back state and does not hide this canvas itself.
    /// </summary>
    public void GoBack_BTN()
    {
       Debug.Log("ENDLESS GAME OVER:::::GO BACK BTN");
       mAppStatesManager.GoToBackState();
    }

    /// <summary>
    /// Kills the looping play-button pulse and every coroutine on this component, including a star
    /// animation still in progress.
    /// </summary>
    void OnDisable()
    {
        PlayBtn_Tween.Kill();
        StopAllCoroutines();
    }

    #endregion
    #region HYPER CHALLENGE
    /// <summary>
    /// Writes this run's score into the session score first, then fills the hyper labels. Endless
    /// runs and completed Normal levels add to the total score and may show a new record. A failed
    /// Normal level hands off to DoGameOverActions.
    /// </summary>
    void InitHyperGameOverCanvas(int LevelScore, float percentCompleted, int LevelNumber)
    {
        HyperScoreManager.current.UpdateSessionScore(LevelScore);
        HyperNewRecord_TMP.gameObject.SetActive(false);

        NoAdsBTNToggle();


        if (CurrentGameMode == GameMode.Endless)
        {
            // The Endless label shows the sector index plus one, the same zero-based shift used
            // for levels.
            HyperScoreManager.current.UpdateTotalScore(LevelScore,0);
            HyperCurrentLevel_TMP.text = "SCR " + (LevelNumber + 1).ToString();
            // Endless displays the session score, which already holds this round's score.
            HyperCurrentScore_TMP.text = HyperScoreManager.current.GetCurrentSessionScore().ToString();
            HyperPercentCompleted_TMP.gameObject.SetActive(false);
            if (HyperScoreManager.current.IsSessionScoreRecord())
            {
                // Invoked by method name, so renaming ShowNewRecordActions stops this call from
                // finding it. The 0.3 second delay lets the canvas appear before the record badge
                // punches in.
                Invoke("ShowNewRecordActions", 0.3f);
            }
            HyperBestRecord_TMP.text = "best score: " + HyperScoreManager.current.GetCurrentSessionScoreRecord().ToString();
            HyperTapToAction_TMP.text = "TAP TO RETRY";
        }
        else if (CurrentGameMode == GameMode.Normal)
        {
            HyperCurrentLevel_TMP.text = "LVL " + (LevelNumber + 1).ToString();
            HyperCurrentScore_TMP.text = HyperScoreManager.current.GetCurrentSessionScore().ToString();
            HyperPercentCompleted_TMP.text = percentCompleted.ToString("F0") + "% \n COMPLETED";
            HyperBestRecord_TMP.text = "best score: " + HyperScoreManager.current.GetCurrentSessionScoreRecord().ToString() ;
            // Only completed levels carry the score into the total and continue the session. A
            // failed level ends it.
            if (isLevelCompleted)
            {
                HyperPercentCompleted_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.96f, 7, 1).SetEase(Ease.OutBounce);
                HyperScoreManager.current.UpdateTotalScore(LevelScore,0);
                if (HyperScoreManager.current.IsSessionScoreRecord())
                {
                    Invoke("ShowNewRecordActions", 0.3f);
                }
                HyperTapToAction_TMP.text = "TAP TO PLAY NEXT";
            }
            else
            {
                // The skipped-revive flag from ShowCanvas decides whether the game restarts
                // immediately.
                DoGameOverActions(HasSkippedRevive);
                
            }
        }
    }

    /// <summary>
    /// Ends the hyper session score after a failed run.
    /// </summary>
    void DoGameOverActions(bool hasSkippedRevive = false)
    {
        HyperPercentCompleted_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.76f, 3, 1).SetEase(Ease.OutBounce);

        // The record check runs before UpdateSessionScoreRecord and ResetSessionScore, so it sees
        // this session's score before those calls change it.
        if (HyperScoreManager.current.IsSessionScoreRecord())
        {
            Invoke("ShowNewRecordActions", 0.3f);
        }
        HyperScoreManager.current.UpdateSessionScoreRecord();
        HyperScoreManager.current.ResetSessionScore();

        //If i finished revive i should restart piece actions
        if (hasSkippedRevive)
        {
            // When revive was skipped, the game restarts straight away instead of waiting for a
            // tap.
            GameSceneController.current.RE_StartGame_BTN();
        }else
        {
            HyperTapToAction_TMP.text = "TAP TO RETRY";
        }
    }

    public void DoReviveTemporaryGameOverActions()
    {
    }

    /// <summary>
    /// Pro players get a disabled no-ads button, and everyone else gets an enabled one.
    /// </summary>
    void NoAdsBTNToggle()
    {
        if(MyDataManager.playerData.isProVersion)
        {
            NoAdsButton.interactable = false;
        }else
        {
            NoAdsButton.interactable = true;
        }
    }

    /// <summary>
    /// Reached only through the delayed Invoke calls. It reveals the record badge, which
    /// InitHyperGameOverCanvas hid.
    /// </summary>
    void ShowNewRecordActions()
    {
        HyperNewRecord_TMP.gameObject.SetActive(true);
        HyperNewRecord_TMP.gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 1.3f, 5, 1).SetEase(Ease.OutBounce);
    }

    IEnumerator HyperCanvasAnimations()
    {
        yield return null;
    }

    /// <summary>
    /// Plays a click and haptic feedback first. Endless and failed Normal runs restart, and
    /// completed Normal levels load the next level.
    /// </summary>
    public void TapToAction_BTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        if (CurrentGameMode == GameMode.Endless)
        {
            GameSceneController.current.RE_StartGame_BTN();
        }
        else if (CurrentGameMode == GameMode.Normal)
        {
            if (isLevelCompleted)
            {
                GameSceneController.current.PlayNextLevel_BTN();
            }
            else
            {
                GameSceneController.current.RE_StartGame_BTN();
            }
        }
    }
    #endregion

}
