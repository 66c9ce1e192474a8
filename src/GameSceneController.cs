/*
 * Runs one play session from reset to result. InitGame resets every collaborating manager and the
 * per-session state, then GameReady shows the slide-to-play screen. SlideToStartActions either
 * starts a fresh run or, after a revive, resumes the paused one. Hits and missed flags lead to
 * GameOver, whose coroutine either offers a revive or shows the results. Reaching the end prefab
 * leads to LevelCompleted instead. The flags isGamePaused, isGameOver, isReviving, CanRevive and
 * NeedsSlideToStartGame are shared by these paths and decide which branch each later call takes.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using VacuumShaders.CurvedWorld;

//----------------------------------------
//Gestisce le azioni all'interno del gioco
//-------------------

public class GameSceneController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; other components reach the controller through it, and
    /// if several instances wake, the last one wins.
    /// </summary>
    public static GameSceneController current;

    private AppStatesManager mAppStatesManager;

    public delegate void OnGamePausedDelegate(bool pause);

    /// <summary>
    /// Static event raised by FireGamePausedEvent: true on pause, game over and level completion,
    /// false on restore.
    /// </summary>
    public static OnGamePausedDelegate GamePausedEvent;

    [SerializeField] private ParticleSystem LevelCompletedFX;

    [SerializeField] private AudioSource ConfettiSound;

    [SerializeField] private AudioSource LevelCompletedSound;

    [SerializeField] private AudioSource SlideToPlayLoop;
    /// <summary>
    /// When true, the slide loop is never started here, though the Stop calls still run.
    /// </summary>
    [SerializeField] private bool DisableSlideToPlayLoop;

    [SerializeField] private GameObject GameReadyCanvas;

    [SerializeField] private GameObject InGameCanvas;
    [SerializeField] private GameObject GamePausedCanvas;

    [SerializeField] private EndlessGameOverCanvasManager mEndlessGameOverCanvasManager;
    [SerializeField] private ReviveCanvasManager mReviveCanvasManager;

    [SerializeField] private GameReadyCanvasManager mGameReadyCanvasManager;
    [SerializeField] private InGameCanvasManager mInGameCanvasManager;

    [SerializeField] private GameObject TouchPanel;

    [SerializeField] private Camera mMainCamera;
    private Tween CameraShakeTween;
    private Vector3 CameraDefaultLocalPosition;

    [SerializeField] private AudioSource FlagTakenSound;
    [SerializeField] private AudioSource FlagMissedSound;
    [SerializeField] private AudioSource WallHitSound;
    [SerializeField] private AudioSource AlmostHitSound;

    /// <summary>
    /// Cleared by LevelCompleted and by declining a revive, and set again only by InitGame; while
    /// false, GameOverActions always takes the final game-over branch.
    /// </summary>
    private bool CanRevive = true;
    /// <summary>
    /// With a value of 1, at most one revive is offered per session.
    /// </summary>
    private int MaxReviveLives = 1;
    private bool isReviving = false;
    private bool HasSkippedRevive = false;
    /// <summary>
    /// Refilled in InitGame and decremented in ReviveActions. LevelCompletedActions reports
    /// MaxReviveLives - ReviveLives as the number of revives used.
    /// </summary>
    private int ReviveLives;
    /// <summary>
    /// Converted once in Awake into MinSecondsForRevive. A revive is offered only when the session
    /// timer is strictly greater than it. For example, with 5, a crash at 4 s goes straight to game
    /// over.
    /// </summary>
    [SerializeField] private int SecondForRevive;
    private TimeSpan MinSecondsForRevive;

    /// <summary>
    /// Reset to zero in InitGame and incremented once per FlagTaken call.
    /// </summary>
    private int FlagScored = 0;

    public bool isGamePaused;
    public bool isInvulnerableToCollision = false;

    /// <summary>
    /// Starts true, so the pause button and near-miss feedback do nothing until GameReady clears
    /// it. It is set again by the final game-over branch and by level completion.
    /// </summary>
    public bool isGameOver = true;
    /// <summary>
    /// Set by InitGame and cleared only when the player slides to start.
    /// </summary>
    public bool isInitializingLevel = true; // Per evitare che qualcosa si esegua indebitamente quando si inizializzano i livelli
    public bool NeedsSlideToStartGame = true;
    public bool hasReachedTheEndPrefab = false;

    /// <summary>
    /// Both counters are incremented by external callers through the public methods below, reset in
    /// InitGame, and reported as TurboRelease and TurboMaxCharge.
    /// </summary>
    private int EnergyDischargesInSession = 0; // Per gestire l'hyperChallenge dei rilasci dei nuovi crono caricamenti
    private int MaxEnergyChargesInSession = 0;

    [SerializeField] private InGameTipsSystemManager mInGameTipsSystemManager;

    [SerializeField] private AudioSource AudienceSound;
    [SerializeField] private AudioSource AudienceLOOPSound;
    [SerializeField] private bool DisableAmbientLOOP;

    /// <summary>
    /// The null check keeps raising the event from throwing when nothing has subscribed.
    /// </summary>
    private void FireGamePausedEvent(bool paused)
    {
        if (GamePausedEvent != null)
        {
            GamePausedEvent(paused);
        }
    }

    /// <summary>
    /// Puts Unity's global time scale back to 1, so a slowed or frozen scale does not outlast this
    /// controller.
    /// </summary>
    void OnDisable()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Assigns the singleton before any Start runs. This requires m_AppController.current to
    /// already exist. The revive threshold is fixed here, so later edits to SecondForRevive have no
    /// effect.
    /// </summary>
    void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        MinSecondsForRevive = new TimeSpan(0, 0, SecondForRevive);
    }

    /// <summary>
    /// Caps the frame rate, builds the first session, then reports to analytics that the app
    /// finished loading.
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = 60;
        InitGame();
        InternalAnalyticsManager.current.AppIsReadyLoadingTimeEvent();
    }

    /// <summary>
    /// Full session reset, shared by the first launch and every replay through RestartGame.
    /// Mode-specific settings come from the current game mode asset. Flags, UI and subsystems are
    /// reset, and the session-start notification is sent before GameReady takes a tracked-parameter
    /// snapshot.
    /// </summary>
    void InitGame()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("InitGame()");
        }

        isInitializingLevel = true;
        InGameTimeScaleManager.current.DefaultTimeScale = GameModeManager.current.CurrentGameMode_SO.DefaultTimeScale;
        InGameTimeScaleManager.current.ResetTime();

        TouchPanelManager.current.SetTouchBulletTime(GameModeManager.current.CurrentGameMode_SO.DoTouchBulletTime, GameModeManager.current.CurrentGameMode_SO.DoTouchBulletTimeINVERSE, GameModeManager.current.CurrentGameMode_SO.TouchDownBullettime);
        TouchPanelManager.current.SetShockwaveControls(GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveOnPointerUp, GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveOnFrontSwipe);

        DynamicDifficultyBalanceSystem.current.SetDynamicSpeedStep(GameModeManager.current.CurrentGameMode_SO.DynamicBalance_SpeedReductionStep, GameModeManager.current.CurrentGameMode_SO.DynamicBalance_MaxSpeedReduction);

        // Stays true until GameReady clears it at the end of this method.
        isGameOver = true;
        isGamePaused = false;
        CanRevive = true;
        HasSkippedRevive = false;
        ReviveLives = MaxReviveLives;

        GamePausedCanvas.SetActive(false);
        TouchPanel.SetActive(false);

        mGameReadyCanvasManager.HideCanvas();
        mEndlessGameOverCanvasManager.HideCanvas();
        InGameCanvas.SetActive(false);
        mReviveCanvasManager.CloseCanvas();

        HyperGameSummaryInfoCanvasManager.current.HideCanvas();

        InGameMusicManager.current.StopMusic();

        FlagScored = 0;

        hasReachedTheEndPrefab = false;

        mInGameCanvasManager.ResetScore();
        MainCylinderController.current.InitMainCylinder();

        BackGroundWorldManager.current.ResetAnimations();
        HelixColorManager.current.InitHelixColor();
        InGameCommentaryActionSystem.current.InitNewSession();
        GameTimerManager.current.ResetTimer();

        mInGameTipsSystemManager.InitTipsSystem();

        EnergyDischargesInSession = 0;
        MaxEnergyChargesInSession = 0;

        // Opens a challenge session with the mode ID, mode and level number.
        // UpdateTemporaryTrackedParams, called from GameReady, closes it with GameSessionEnd.
        HyperChallengeSystemGeneralManager.current.GameSessionStart(GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID, mAppStatesManager.gamePageState.CurrentGameMode,
            mAppStatesManager.gamePageState.ActualLevelNumber);

        SlideToPlayLoop.Stop();

        LevelClearedAnimationSystem.current.HideAll();

        InGameCommentaryActionSystem.current.SetupUI(GameModeManager.current.CurrentGameMode_SO.CommentaryText_Y, GameModeManager.current.CurrentGameMode_SO.CommentaryTextContainerScale);

        BackgroundEnvironmentManager.current.InitMe(GameModeManager.current.CurrentGameMode_SO.EnableBackgroundEnvironment,
            GameModeManager.current.CurrentGameMode_SO.BGEnv_MinDistance, GameModeManager.current.CurrentGameMode_SO.BGEnv_MaxDistance,
            GameModeManager.current.CurrentGameMode_SO.BGEnv_PrefabIndex, GameModeManager.current.CurrentGameMode_SO.BGEnv_StartingItems,
            GameModeManager.current.CurrentGameMode_SO.BGEnv_SpeedMultiplier);

        MainAvatarController.current.InitAvatar();

        GameReady();
    }

    /// <summary>
    /// Shows the ready screen and waits for the slide. It is reached from InitGame and, with
    /// isReviving true, from ReviveActions; the flag is passed to the ready canvas. On return,
    /// isGameOver is false and a slide is required.
    /// </summary>
    void GameReady(bool isReviving = false)
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("GameReady()");
        }

        // CHIUDO IL LOADER
        inGameLoaderManager.current.CloseCanvas();

        InGameTimeScaleManager.current.ResetTime();

        // ignoreListenerPause keeps this source playable even if the AudioListener is paused.
        AudienceSound.ignoreListenerPause = true;
        AudienceSound.Stop();
        AudienceLOOPSound.Pause();

        // Records score, gates and combo at this point for the challenge system.
        UpdateTemporaryTrackedParams();

        mGameReadyCanvasManager.ShowCanvas(isReviving);

        HyperGameSummaryInfoCanvasManager.current.ShowCanvas(HyperGameSummaryInfoCanvasManagerState.GameReady);

        InGameCanvas.SetActive(true);

        isGameOver = false;
        NeedsSlideToStartGame = true;

        MainAvatarController.current.AvatarBlinking();

        DynamicQualitySystemManager.current.ResetAverageAndRestart();

        if (DisableSlideToPlayLoop == false)
        {
            SlideToPlayLoop.ignoreListenerPause = true;
            SlideToPlayLoop.Play();
        }

        AvatarEngineController.current.StopEngine();
    }

    /// <summary>
    /// Public entry point for the player's slide. isReviving, set by Revive_BTN_YES, picks
    /// RestoreGame to resume the paused run instead of StartGame; it is then cleared.
    /// </summary>
    public void SlideToStartActions()
    {
        isInitializingLevel = false;
        NeedsSlideToStartGame = false;

        if (DisableSlideToPlayLoop == false)
        {
            SlideToPlayLoop.ignoreListenerPause = true;
            SlideToPlayLoop.Play();
        }

        mGameReadyCanvasManager.HideCanvas();
        HyperGameSummaryInfoCanvasManager.current.HideCanvas();
        InGameCanvas.SetActive(true);

        if (!isReviving)
        {
            StartGame();
        }
        else
        {
            RestoreGame();
        }
        isReviving = false;

        // Every later shake resets the camera to the position captured here before shaking, so
        // offsets do not build up.
        CameraDefaultLocalPosition = mMainCamera.transform.localPosition;

        MainCylinderController.current.StartGame();

        // Runs on both the fresh-start and the revive path.
        MainAvatarController.current.StartInvulnerableCycle();

        mInGameCanvasManager.EnablePauseButton();
    }

    /// <summary>
    /// Begins a fresh run: requests the banner, reports level start to analytics, and starts music,
    /// helix colors, background animations, commentary and the engine sound. StartGame_BTN also
    /// calls it directly, bypassing the slide.
    /// </summary>
    void StartGame()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("StartGame()");
        }

        AdvertisingManager.current.requestBanner();

        InternalAnalyticsManager.current.LevelProgressionInScoreGroupEvent(GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID,
            mAppStatesManager.gamePageState.CurrentGameMode, mAppStatesManager.gamePageState.ActualLevelNumber, true, 0f, 0, 0, 0, 0, 0);

        SlideToPlayLoop.Stop();
        InGameMusicManager.current.StartMusic();
        HelixColorManager.current.StartHelixColors();
        BackGroundWorldManager.current.StartAnimations();
        InGameCommentaryActionSystem.current.InitNewSession();
        InGameCommentaryActionSystem.current.CheckAndShowComboOnLevelStart();

        mInGameCanvasManager.ShowCanvas();

        AvatarEngineController.current.PlayEngine();

        if (!DisableAmbientLOOP)
        {
            AudienceLOOPSound.Play();
        }
    }

    /// <summary>
    /// Freezes the run without ending it. Hiding the touch panel blocks player input. It is used by
    /// the pause button, by tips, and by the revive branch of GameOverActions.
    /// </summary>
    void PauseGame()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("PauseGame()");
        }

        isGamePaused = true;

        FireGamePausedEvent(isGamePaused);

        MainCylinderController.current.PauseGame();
        InGameMusicManager.current.PauseMusic();
        HelixColorManager.current.PauseCycle();
        BackGroundWorldManager.current.PauseAnimations();

        TouchPanel.SetActive(false);

        GameTimerManager.current.PauseTimer();

        AvatarEngineController.current.PauseEngine();
        AudienceLOOPSound.Pause();
    }

    /// <summary>
    /// Reverses PauseGame step by step and re-enables the touch panel. It is called by
    /// SlideToStartActions after a revive, by the pause button and by tips.
    /// </summary>
    void RestoreGame()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("RestoreGame()");
        }

        isGamePaused = false;

        FireGamePausedEvent(isGamePaused);

        SlideToPlayLoop.Stop();
        MainCylinderController.current.UnPauseGame();
        InGameMusicManager.current.UnPauseMusic();
        HelixColorManager.current.UnPauseCycle();
        BackGroundWorldManager.current.UnPauseAnimations();

        TouchPanel.SetActive(true);

        GameTimerManager.current.ResumeTimer();

        mInGameCanvasManager.ShowCanvas();

        AvatarEngineController.current.PlayEngine();
        if (!DisableAmbientLOOP)
        {
            AudienceLOOPSound.Play();
        }
    }

    /// <summary>
    /// Reached from HitObstacle and from FlagMissed. Setting isGamePaused first makes later hit and
    /// miss calls return early, so a crash triggers only one game over. Once the explosion and
    /// shake are started, the revive-or-results decision is left to GameOverActions.
    /// </summary>
    public void GameOver()
    {
        Debug.Log("GameOver()");

        mInGameCanvasManager.DisablePauseButton();

        isGamePaused = true;

        FireGamePausedEvent(isGamePaused);

        AvatarEnergyChargeController.current.TurnOFF();

        TouchPanel.SetActive(false);
        // Killing the running shake leaves the camera wherever it was, so the position is snapped
        // back before the new shake starts. The same pattern is repeated for every shake below.
        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.55f, new Vector3(0f, 0f, -0.5f), 10, 90, true);
        GameCameraManager.current.EnergyDischargeShake(1.0f);
        MainAvatarController.current.ExplodeAvatar();

        StartCoroutine(GameOverActions(1.0f));

        AudienceLOOPSound.Pause();
    }

    /// <summary>
    /// Chooses between two outcomes. For example, with one life left, CanRevive true and the timer
    /// at 12 s against a 5 s threshold, the revive canvas opens. Declining calls Revive_BTN_NO,
    /// which clears CanRevive and runs this again, now taking the final branch. TimeOut is used
    /// only in the revive branch.
    /// </summary>
    IEnumerator GameOverActions(float TimeOut = 1.0f)
    {
        if (CanRevive && ReviveLives > 0 && GameTimerManager.current.GetTime() > MinSecondsForRevive)
        {
            // Blocks back navigation while the revive canvas is open.
            mAppStatesManager.cannotGoToBackState = true;
            PauseGame();
            InGameTimeScaleManager.current.GameStatusTimeChange(0.7f, false, false);

            HelperPlayConfettiAnim();
            yield return new WaitForSeconds(TimeOut);
            InGameTimeScaleManager.current.GameStatusTimeChange(1f, false, true);

            mReviveCanvasManager.OpenCanvas(ReviveLives);

            // A crash raises the difficulty balance index, by 1 in Normal (or Classic) levels and 2 in
            // Endless, while a completed level lowers it by 3.
            if (mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Classic || mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Normal)
            {
                DynamicDifficultyBalanceSystem.current.UpdateDifficultyBalanceIndex(1f);
            }
            else if (mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Endless)
            {
                DynamicDifficultyBalanceSystem.current.UpdateDifficultyBalanceIndex(2f);
            }
        }
        else
        {
            // Final game over: stops the timer and subsystems, waits, tries an ad, then shows the
            // results canvas.
            isGameOver = true;
            mReviveCanvasManager.CloseCanvas();
            GameTimerManager.current.StopTimer();

            if (mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Endless)
            {
                // The comparison is strict, so an Endless run of exactly 20 s gets no confetti.
                if (GameTimerManager.current.GetTime().TotalSeconds > 20f)
                {
                    HelperPlayConfettiAnim();
                }
            }


            InGameTimeScaleManager.current.GameStatusTimeChange(0.7f, false, false);
            MainCylinderController.current.GameOver();
            InGameMusicManager.current.StopMusic();
            HelixColorManager.current.PauseCycle();
            BackGroundWorldManager.current.PauseAnimations();

            yield return new WaitForSeconds(0.2f);

            AvatarEnergyChargeController.current.TurnOFF();

            // A rewarded video is tried first, with a 0.3 s wait; only if it is not shown is an
            // interstitial tried, with a 1 s wait.
            if (AdvertisingManager.current.requestInGameVideoADS())
            {
                yield return new WaitForSeconds(0.3f);
            }
            else if (AdvertisingManager.current.ShowInterstitialADS())
            {
                yield return new WaitForSeconds(1f);
            }

            AdvertisingManager.current.HideADmobBanner();

            InGameTimeScaleManager.current.GameStatusTimeChange(1f, false, true);

            mEndlessGameOverCanvasManager.ShowCanvas(GameModeManager.current.CurrentGameMode_SO.GameModeName, GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID, mInGameCanvasManager.GetTotalBolts(),
                mInGameCanvasManager.GetCurrentLevel(), InGameCommentaryActionSystemDataManager.current.MaxComboInThisSession, mInGameCanvasManager.GetCoins(), HasSkippedRevive);

            // The skip flag is passed to the results canvas once and then cleared.
            HasSkippedRevive = false;
        }

        // Runs after either branch; in the revive branch, that is right after the canvas opens.
        NeedsSlideToStartGame = true;
        AvatarEngineController.current.StopEngine();
        yield return null;
    }

    /// <summary>
    /// Plays the confetti effect and sound. The random pitch of 0.9 to 1.1 varies repeated plays.
    /// </summary>
    public void HelperPlayConfettiAnim()
    {
        LevelCompletedFX.Play();
        ConfettiSound.ignoreListenerPause = true;
        ConfettiSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        ConfettiSound.Play();
    }

    /// <summary>
    /// Started by Revive_BTN_YES: spends a life, lets the cylinder and avatar recover, waits 1 s,
    /// then shows the ready screen in revive mode. The next slide resumes through RestoreGame.
    /// </summary>
    IEnumerator ReviveActions()
    {
        mReviveCanvasManager.CloseCanvas();

        ReviveLives--;
        MainCylinderController.current.ReviveActions(1);
        MainAvatarController.current.ReviveAvatar();

        yield return new WaitForSeconds(1f);

        GameReady(true);

        yield return null;
    }

    /// <summary>
    /// A replay is the same full reset as the first launch.
    /// </summary>
    void RestartGame()
    {
        Debug.Log("RestartGame()");
        InitGame();
    }

    //To be activate when level is completed
    void LevelCompleted()
    {
        LevelCompletedFX.Play();
        ConfettiSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        ConfettiSound.Play();

        AudienceSound.Play();
        AudienceLOOPSound.Pause();

        Debug.Log("LevelCompleted!!!");
        CanRevive = false;
        hasReachedTheEndPrefab = true;

        mInGameCanvasManager.DisablePauseButton();

        isGamePaused = true;

        FireGamePausedEvent(isGamePaused);

        TouchPanel.SetActive(false);
        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.55f, new Vector3(0f, 0f, -0.5f), 10, 90, true);

        StartCoroutine(LevelCompletedActions());

        DynamicDifficultyBalanceSystem.current.UpdateDifficultyBalanceIndex(-3f);
    }

    /// <summary>
    /// Timed result sequence. Everything stops at once, then the engine stops after 0.35 s. Time is
    /// slowed to 0.5 for 0.6 s, and after another 0.35 s the results are shown and the next level
    /// index is set. That is 1.3 s of waits in all. Analytics reports revives used; for example, 1
    /// - 0 = 1 after one revive.
    /// </summary>
    IEnumerator LevelCompletedActions()
    {
        isGameOver = true;

        GameTimerManager.current.StopTimer();

        InternalAnalyticsManager.current.LevelProgressionInScoreGroupEvent(GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID, mAppStatesManager.gamePageState.CurrentGameMode,
            mInGameCanvasManager.GetCurrentLevel(), false, GameTimerManager.current.GetTime().TotalSeconds, GameModeManager.current.GetCurrentLevelTotalFlags(), GameModeManager.current.GetFlagsMissedInThisSession(), 
            0, MaxReviveLives - ReviveLives, mInGameCanvasManager.GetTotalBolts());

        MainCylinderController.current.GameOver();
        InGameMusicManager.current.StopMusic();
        HelixColorManager.current.PauseCycle();
        BackGroundWorldManager.current.PauseAnimations();

        AvatarEnergyChargeController.current.TurnOFF();

        LevelCompletedSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        LevelCompletedSound.ignoreListenerPause = true;
        LevelCompletedSound.Play();

        LevelClearedAnimationSystem.current.ShowRandomAnimation();

        InGameCommentaryActionSystem.current.ClearAllText();

        yield return new WaitForSeconds(0.35f);

        AvatarEngineController.current.StopEngine();

        InGameTimeScaleManager.current.GameStatusTimeChange(0.5f, false, false);

        yield return new WaitForSeconds(0.6f);

        InGameTimeScaleManager.current.GameStatusTimeChange(1f, false, true);

        yield return new WaitForSeconds(0.35f);

        mEndlessGameOverCanvasManager.ShowCanvas(GameModeManager.current.CurrentGameMode_SO.GameModeName, GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID, mInGameCanvasManager.GetTotalBolts(),
            mInGameCanvasManager.GetCurrentLevel(), InGameCommentaryActionSystemDataManager.current.MaxComboInThisSession, mInGameCanvasManager.GetCoins(), false);

        HyperAppController.current.SetNextLevelIndex();

        AvatarEngineController.current.StopEngine();

        NeedsSlideToStartGame = true;
    }

    //Go to next level
    void GoToNextLevel()
    {
        Debug.Log("GoToNextLevel!!! Going!!");

        if (AdvertisingManager.current.requestInGameVideoADS())
        {
        }
        else if (AdvertisingManager.current.ShowInterstitialADS())
        {
        }

        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = mAppStatesManager.gamePageState;
            mAppStatesManager.currentState.ToNewContentAvailableState();
        }
        else
        {
            RestartGame();
        }

    }

    void Revive()
    {
        Debug.LogError("GESTIRE Revive!!! QUI!!");
    }

    /// <summary>
    /// Adds the score as given, with no multiplier, unlike FlagTaken.
    /// </summary>
    public void GetComboScore(int score)
    {
        mInGameCanvasManager.AddBolt(score);
    }

    /// <summary>
    /// Bolts equal boltsToGive times the current score multiplier; for example, 1 × 3 gives 3. It
    /// then shakes the camera and advances the completion slider and energy by one step each.
    /// </summary>
    public void FlagTaken(int boltsToGive = 1)
    {
        FlagScored++;

        FlagTakenSound.pitch = UnityEngine.Random.Range(0.7f, 1.1f);
        FlagTakenSound.Play();

        mInGameCanvasManager.AddBolt(boltsToGive * InGameCommentaryActionSystemDataManager.current.GetScoreMultiplier(), true);
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy);

        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.65f, new Vector3(0.027f, 0.015f, -0.07f), 15, 90, true);

        UpdateLevelCompletitionSlider();
        GameModeManager.current.NewFlagTakenInThisSession();
        InGameCommentaryActionSystem.current.NotifyFlagTaken();
        UpdateEnergyCharge(1);
    }

    /// <summary>
    /// Ignored while paused. A miss always costs speed and one energy step. It ends the run only in
    /// modes where CanMissFlags is false and the avatar is not invulnerable; the miss is still
    /// counted and sounded when invulnerable.
    /// </summary>
    public void FlagMissed()
    {
        if (isGamePaused)
        {
            return;
        }

        GameModeManager.current.NewFlagMissedInThisSession();
        FlagMissedSound.pitch = UnityEngine.Random.Range(0.8f, 1.0f);
        FlagMissedSound.Play();

        MainCylinderController.current.GivePenaltySpeed(0.7f);


        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.35f, new Vector3(0.045f, 0.015f, -0.07f), 13, 90, true);

        InGameCommentaryActionSystem.current.NotifyFlagMissed();
        UpdateEnergyCharge(-1);
        mInGameCanvasManager.NotifyFlagMissed();

        if (GameModeManager.current.CurrentGameMode_SO.CanMissFlags)
        {

        }
        else
        {
            if (isInvulnerableToCollision)
            {
                return;
            }

            GameOver();
        }
    }

    /// <summary>
    /// Gives one base bolt times the multiplier and counts the flag as taken, but plays no sound or
    /// shake and changes neither the slider nor the energy.
    /// </summary>
    public void FlagTakenByEnergyDischarge()
    {
        mInGameCanvasManager.AddBolt(InGameCommentaryActionSystemDataManager.current.GetScoreMultiplier(), true);

        GameModeManager.current.NewFlagTakenInThisSession();
        mInGameCanvasManager.NotifyFlagTakenByEnergyDischarge();
    }

    /// <summary>
    /// GameOver runs before the commentary and energy updates. It sets isGamePaused, so any further
    /// hit in the same crash returns at the first check.
    /// </summary>
    public void HitObstacle()
    {
        if (isGamePaused)
        {
            return;
        }

        if (isInvulnerableToCollision)
        {
            return;
        }

        PostProcessingManager.current.VignetteFlash();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.DefaultVibration);
        GameOver();
        InGameCommentaryActionSystem.current.NotifyHitObject();
        mInGameCanvasManager.ReduceEnergySliderByFactor(2f);
    }

    /// <summary>
    /// Unlike HitObstacle, this also checks isGameOver, so no feedback plays before the slide or
    /// after the run has ended.
    /// </summary>
    public void AlmostHitObject()
    {
        if (isGamePaused || isGameOver || isInvulnerableToCollision)
        {
            return;
        }

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy);

        InGameCommentaryActionSystem.current.NotifyAlmostHit();

        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.3f, 0.1f, 7, 90, true);

        AlmostHitSound.ignoreListenerPause = true;
        AlmostHitSound.pitch = UnityEngine.Random.Range(0.7f, 1.1f);
        AlmostHitSound.Play();
    }

    void SetTimeToDefault()
    {
        InGameTimeScaleManager.current.InGameTimeChange(1f, true);
    }

    /// <summary>
    /// Starts the session timer, which later decides the revive threshold and the Endless confetti.
    /// </summary>
    public void EnteredStartPrefab()
    {
        GameTimerManager.current.StartTimer();
        Debug.Log("Player ENTERED START PREFAB");
    }

    /// <summary>
    /// Stops the timer here, so the level time reported by LevelCompletedActions is taken at this
    /// moment.
    /// </summary>
    public void EnteredEndPrefab()
    {
        GameTimerManager.current.StopTimer();
        Debug.Log("Player ENTERED END PREFAB");

        UpdateLevelCompletitionSlider();

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
        LevelCompleted();
    }

    /// <summary>
    /// Opens the loader and starts a run directly, without SlideToStartActions.
    /// </summary>
    public void StartGame_BTN()
    {
        inGameLoaderManager.current.OpenCanvas();
        StartGame();
    }

    /// <summary>
    /// Same routing as GoToNextLevel, but without an ad.
    /// </summary>
    public void RE_StartGame_BTN()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = mAppStatesManager.gamePageState;
            mAppStatesManager.currentState.ToNewContentAvailableState();
        }
        else
        {
            RestartGame();
        }
    }

    public void PlayNextLevel_BTN()
    {
        inGameLoaderManager.current.OpenCanvas();
        GoToNextLevel();
    }

    /// <summary>
    /// Toggle used by in-game tips. Resuming restarts the invulnerable cycle and stops the slide
    /// loop; pausing starts the loop unless it is disabled.
    /// </summary>
    public void PauseGameForTip()
    {
        if (isGamePaused)
        {
            MainAvatarController.current.StartInvulnerableCycle();
            RestoreGame();
            SlideToPlayLoop.Stop();
        }
        else
        {
            PauseGame();
            if (DisableSlideToPlayLoop == false)
            {
                SlideToPlayLoop.ignoreListenerPause = true;
                SlideToPlayLoop.Play();
            }

        }
    }

    /// <summary>
    /// Does nothing while isGameOver is true. Otherwise it toggles the pause canvas, taking a
    /// tracked-parameter snapshot on each pause.
    /// </summary>
    public void PauseGame_BTN()
    {
        if (isGameOver)
        {
            return;
        }

        if (isGamePaused)
        {
            GamePausedCanvas.SetActive(false);
            RestoreGame();
        }
        else
        {
            UpdateTemporaryTrackedParams();
            GamePausedCanvas.SetActive(true);
            PauseGame();
        }
    }

    public void GoHome_BTN()
    {
        m_AppController.current.isGameModeSelectWindowOpen = false;
        m_AppController.current.BTN_MainMenu("MainPageState");
    }

    /// <summary>
    /// isReviving must be set before the coroutine, so the slide after the ready screen resumes the
    /// run instead of restarting it.
    /// </summary>
    public void Revive_BTN_YES()
    {
        isReviving = true;
        StartCoroutine(ReviveActions());
    }


    /// <summary>
    /// Clearing CanRevive forces GameOverActions into its final branch. HasSkippedRevive is
    /// reported to the results canvas there.
    /// </summary>
    public void Revive_BTN_NO()
    {
        CanRevive = false;
        isReviving = false;
        HasSkippedRevive = true;
        StartCoroutine(GameOverActions(0.1f));
    }

    /// <summary>
    /// The target is always the next level with progress 0; for example, level 4 sets the slider
    /// from 4 to 5 over StepToComplete steps.
    /// </summary>
    public void SetLevelCompletitionSlider(GameMode gameMode, int currentLevel, int StepToComplete)
    {
        mInGameCanvasManager.InitLevelCompletitionSlider(gameMode, currentLevel, currentLevel + 1, StepToComplete, 0);
    }

    /// <summary>
    /// Moves one step per taken flag and once more at the end prefab.
    /// </summary>
    private void UpdateLevelCompletitionSlider()
    {
        mInGameCanvasManager.UpdateLevelCompletitionSlider(1);
    }

    public void ShakeCamera()
    {
        CameraShakeTween.Kill();
        mMainCamera.transform.localPosition = CameraDefaultLocalPosition;
        CameraShakeTween = mMainCamera.DOShakePosition(0.3f, 0.021f, 5, 90, true);
    }

    /// <summary>
    /// Called with +1 per taken flag and -1 per miss.
    /// </summary>
    public void UpdateEnergyCharge(int Step)
    {
        mInGameCanvasManager.UpdateEnergySlider(Step);
    }

    public void ReleaseEnergy()
    {
        mInGameCanvasManager.ReleaseEnergy();
    }

    public void UndateEnergyDischarges()
    {
        EnergyDischargesInSession++;
    }

    public int GetEnergyDischargeInSession()
    {
        return EnergyDischargesInSession;
    }

    public void UpdateMaxChargesReached()
    {
        MaxEnergyChargesInSession++;
    }

    public int GetMaxChargesInSession()
    {
        return MaxEnergyChargesInSession;
    }

    /// <summary>
    /// Rebuilds the temporary challenge parameters from current values and closes the session with
    /// GameSessionEnd(true). EndlessSector is the current level only in Endless, otherwise 0. Stars
    /// and LevelsCompleted are always 0. It is called from GameReady and on each pause.
    /// </summary>
    private void UpdateTemporaryTrackedParams()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.LogWarning("UpdateTemporaryTrackedParams");
        }

        HyperChallengeSystemGeneralManager.current.ClearTemporaryParamsFromCurrentSession();

        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Score, mInGameCanvasManager.GetTotalBolts());
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Gates, GameModeManager.current.GetFlagsTakenInThisSession());
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Combo, InGameCommentaryActionSystemDataManager.current.MaxComboInThisSession);

        if (mAppStatesManager.gamePageState.CurrentGameMode != GameMode.Endless)
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.EndlessSector, 0);
        }
        else
        {
            HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.EndlessSector, mInGameCanvasManager.GetCurrentLevel());
        }

        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.Stars, 0);
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.LevelsCompleted, 0);

        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.TurboMaxCharge, current.GetMaxChargesInSession());
        HyperChallengeSystemGeneralManager.current.AddTrackedParamToSession(HyperChallengeTrackedParameter.TurboRelease, current.GetEnergyDischargeInSession());

        HyperChallengeSystemGeneralManager.current.GameSessionEnd(true);
    }

    /// <summary>
    /// Left and right use the same 0.1 value and opposite amounts, +3 and -3.
    /// </summary>
    public void BumpLeft()
    {
        TouchPanelManager.current.BumpAvatar(3f, 0.1f);
    }

    public void BumpRight()
    {
        TouchPanelManager.current.BumpAvatar(-3f, 0.1f);
    }
}
