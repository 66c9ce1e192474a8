/*
 * Runs one play session of the selected game mode by feeding settings to the procedural generator.
 * Awake loads the mode's ScriptableObject and applies its post-processing, camera and helix
 * materials. InitGameSession must run next: it picks the level's list of generative settings,
 * seeds the model and pushes speeds, controls, colours and world bending to the scene singletons.
 * During play, flag events count toward the current setting's FlagsForNextSettings, and reaching
 * it moves to the next setting and resets the per-setting counters. Endless picks that next index
 * from the difficulty system and adds a capped speed boost, while Normal steps through the list in
 * order and stops at a level-end setting.
 */
using UnityEngine;


public class GameModeManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake; if several instances exist, the last one to wake is the one
    /// used.
    /// </summary>
    public static GameModeManager current;
    private AppStatesManager mAppStatesManager;

    [SerializeField]
    private EndlessDifficultyLogicSystem mEndlessDifficultyLogicSystem;

    public GameModeContainer_SO CurrentGameMode_SO;
    public GenerativeModelSettings_SO CurrentGenerativeSetting;

    [SerializeField]
    private GenerativeModel mGenerativeModel;

    private GameMode mCurrentGameMode;
    private LevelsDifficultyGroup mLevelsDifficultyGroup;
    /// <summary>
    /// Index into the difficulty group's level lists, taken from HyperAppController when a session
    /// starts.
    /// </summary>
    private int CurrentLevel;

    public GenerativeSettingsList_Level_SO GenerativeSettingsList;

    /// <summary>
    /// Position in GenerativeSettingsList.GenerativeSettingsList of the setting now driving the
    /// generator.
    /// </summary>
    private int GenerativeSettingsListCurrentIndex;
    /// <summary>
    /// Number of setting changes since InitGameSession; Endless uses it as the completion slider
    /// value and as the speed boost multiplier.
    /// </summary>
    private int AbsoluteTotalGenerativeSettingsInThisSession;
    private int SectionRequested;
    private int FlagsShowed;
    private int OtherItemsShowed;

    public float MaxEndlessSpeedBoost;
    private float EndlessSpeedBoostIncrement;
    private int FlagsTakenInThisSession;
    private int FlagsTakenForCurentGenerativeSetting;
    private int FlagMissedInThisSession;
    private int EndlessSessionLoop;

    public void GenModeSectionRequested()
    {
        SectionRequested++;
    }

    public void OtherItemShowed()
    {
        OtherItemsShowed++;
    }

    /// <summary>
    /// LoadCurrentGameMode reads m_AppController, GameModesDataListManager and the render managers
    /// through their static handles, so those objects must already have woken up.
    /// </summary>
    private void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        LoadCurrentGameMode();
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Only sets up the look of the scene; generation state stays untouched until InitGameSession
    /// runs.
    /// </summary>
    public void  LoadCurrentGameMode()
    {
        CurrentGameMode_SO = GameModesDataListManager.current.GetGameModeSO(mAppStatesManager.gamePageState.GameModeIndex);

        PostProcessingManager.current.InitMobilePostprocessingSetting(CurrentGameMode_SO.PostProcess_SleekSettings);
        GameCameraManager.current.SetCamera(CurrentGameMode_SO.GameCameraPosition, CurrentGameMode_SO.GameCameraAngles, CurrentGameMode_SO.GameCameraFOV, CurrentGameMode_SO.IsOrthographic, CurrentGameMode_SO.OrthographicSize);

        HelixColorManager.current.SetMaterials(CurrentGameMode_SO.ALT_COLOR_Material, CurrentGameMode_SO.ALT_MAIN_Material);
    }

    private void SetGameSessionData()
    {
        mCurrentGameMode = mAppStatesManager.gamePageState.CurrentGameMode;
        mLevelsDifficultyGroup = mAppStatesManager.gamePageState.LevelsGroup;
        CurrentLevel = HyperAppController.current.GetLevelSettingToLoadForCurrentLevel();

        // Endless always plays the first entry of EndlessLevelsList, whatever the level number.
        // Normal uses CurrentLevel as an index into the list of its difficulty group. If the mode
        // matches neither case, GenerativeSettingsList keeps its value from the previous session.
        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                GenerativeSettingsList = CurrentGameMode_SO.EndlessLevelsList[0];
                break;

            case GameMode.Normal:
                switch (mLevelsDifficultyGroup)
                {
                    case LevelsDifficultyGroup.Easy:
                        GenerativeSettingsList = CurrentGameMode_SO.Levels_EASY_LevelsList[CurrentLevel];
                        break;

                    case LevelsDifficultyGroup.Medium:
                        GenerativeSettingsList = CurrentGameMode_SO.Levels_MID_LevelsList[CurrentLevel];
                        break;

                    case LevelsDifficultyGroup.Hard:
                    // Any group other than Easy or Medium, including an unexpected value, falls
                    // through to the Hard list.
                    default:
                        GenerativeSettingsList = CurrentGameMode_SO.Levels_HARD_LevelsList[CurrentLevel];
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Only logs when the list is missing and still returns null, so callers must handle a null
    /// result themselves.
    /// </summary>
    public GenerativeSettingsList_Level_SO GetCurrentLevelSettings_SO()
    {
        if (GenerativeSettingsList == null)
        {
            Debug.LogError("ERROR: GenerativeSettingsList is NULL when called for Avatar Color!");
        }
        return GenerativeSettingsList;
    }

    /// <summary>
    /// Reads CurrentGameMode_SO, so LoadCurrentGameMode has to run first. SetGameSessionData comes
    /// before the switch because the switch depends on the mode and on the list it selects.
    /// </summary>
    public void InitGameSession()
    {
        SetGameSessionData();

        GenerativeSettingsListCurrentIndex = 0;
        AbsoluteTotalGenerativeSettingsInThisSession = 0;
        SectionRequested = 0;
        FlagsShowed = 0;
        OtherItemsShowed = 0;
        FlagsTakenInThisSession = 0;
        FlagsTakenForCurentGenerativeSetting = 0;
        FlagMissedInThisSession = 0;

        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                // A fresh random seed per run makes every Endless session different; the exclusive
                // upper bound gives seeds from 0 to 9,999,999.
                mGenerativeModel.InitModel(Random.Range(0, 10000000)); //sessionseed , e chi li beve? :D
                CurrentGenerativeSetting = GenerativeSettingsList.GenerativeSettingsList[0];
                mGenerativeModel.SetGenerativeSettings(CurrentGenerativeSetting);
                // Hands the difficulty system the list size, the index to loop back to, and the
                // mode's chunk step, so its later picks stay inside this list.
                mEndlessDifficultyLogicSystem.InitGameSession(GenerativeSettingsList.GenerativeSettingsList.Count, GenerativeSettingsList.EndlessRestartIndex, CurrentGameMode_SO.EndlessChunkStep);
                break;

            case GameMode.Normal:
                // The fixed seed of the level plus a per-play offset, for example 500 + 3 = 503,
                // keeps a level's layout similar while varying it between plays.
                mGenerativeModel.InitModel(GenerativeSettingsList.PseudoRandomSeed + mAppStatesManager.gamePageState.PseudoSeedOffset);  // metto offset serve per evitare che ad ogni play dello stesso livello i dati siano uguali e quindi uguali cose si ripetano, cosi i dati sono quasi differenti
                CurrentGenerativeSetting = GenerativeSettingsList.GenerativeSettingsList[0];
                mGenerativeModel.SetGenerativeSettings(CurrentGenerativeSetting);
                break;
        }



        // true makes the speeds jump at once instead of easing over NewSpeedReachTime.
        UpdateGameParams(true);
        EndlessSessionLoop = 0;
        // Clears any Endless boost left over from an earlier run before controls and speeds are
        // set.
        MainCylinderController.current.EndlessLoopIncrementalSpeed = 0;
        MainCylinderController.current.SetSnappedControls(CurrentGameMode_SO.SnappedControls);
        TouchPanelManager.current.SetControlsDirection(CurrentGameMode_SO.ControlsInverted);
        TouchPanelManager.current.SetSnappedControls(CurrentGameMode_SO.SnappedControls);


        HelixColorManager.current.InitColors(CurrentGenerativeSetting.HelixColors);
        // Cached for ShouldGoToNextSession, which caps the Endless boost with these values.
        MaxEndlessSpeedBoost = CurrentGameMode_SO.EndlessMaxSpeedBoost;
        EndlessSpeedBoostIncrement = CurrentGameMode_SO.EndlessSpeedBoostIncrement;
        MainCylinderController.current.FlagSpeedToAdd = CurrentGameMode_SO.FlagSpeedBoost;                      //RETRIEVE BOOST SPEED PER EACH FLAG SETTED FOR THIS GAME MODE
        MainCylinderController.current.MaxFlagSpeedToAdd = CurrentGameMode_SO.MaxFlagSpeedBoost;


        // Set applies the bending at once, while later setting changes may animate it over
        // TimeToBend.
        CurvedWorldAnimationGeneralManager.current.SetCurvedWorldParams(CurrentGenerativeSetting.bend_x, CurrentGenerativeSetting.bias_x, CurrentGenerativeSetting.bend_y, CurrentGenerativeSetting.bias_y, CurrentGenerativeSetting.bend_z, CurrentGenerativeSetting.bias_z);
        // Runs last, because the Endless slider reads the CurrentGenerativeSetting assigned above.
        SendCompletitionParams();


    }

    //called every time the current generative setting is completed
    private void SetNextGenerativeSettings()
    {
        // Incremented before the new index is chosen, so the first change brings the count to 1.
        AbsoluteTotalGenerativeSettingsInThisSession++;

        //set the GenerativeSettingsIndex to check inside GenerativeSettingsList
        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                GenerativeSettingsListCurrentIndex = mEndlessDifficultyLogicSystem.GetNextGenerativeSettingsIndex();
                break;

            case GameMode.Normal:
            default:
                // Normal walks the list in order, one entry per completed setting.
                GenerativeSettingsListCurrentIndex++;
                break;
        }

        //just to be sure
        if (GenerativeSettingsListCurrentIndex > GenerativeSettingsList.GenerativeSettingsList.Count - 1)
        {
            // Clamps to the last entry. With 5 settings, a requested index of 5 becomes 4, so the
            // final setting simply repeats.
            GenerativeSettingsListCurrentIndex = GenerativeSettingsList.GenerativeSettingsList.Count - 1;
            Debug.LogError("SetNextGenerativeSettings: INDEX OUT OF RANGE...Check the settings?");
        }

        //retrieve the CurrentGenerativeSetting in the GenerativeSettingsList and set it to the generative model
        CurrentGenerativeSetting = GenerativeSettingsList.GenerativeSettingsList[GenerativeSettingsListCurrentIndex];
        mGenerativeModel.SetGenerativeSettings(CurrentGenerativeSetting);

        //reset the values
        SectionRequested = 0;
        FlagsShowed = 0;
        OtherItemsShowed = 0;
        FlagsTakenForCurentGenerativeSetting = 0;

        // false lets the speed ease toward the new values instead of snapping.
        UpdateGameParams(false);
        HelixColorManager.current.GoToColor(CurrentGenerativeSetting.HelixColors, CurrentGenerativeSetting.ColorChangeDuration);

        // While GameSceneController is still building the level, the bending snaps into place;
        // during play it animates over TimeToBend.
        if (!GameSceneController.current.isInitializingLevel)
        {
            CurvedWorldAnimationGeneralManager.current.UpdateCurvedWorldParams(CurrentGenerativeSetting.bend_x, CurrentGenerativeSetting.bias_x, CurrentGenerativeSetting.bend_y, CurrentGenerativeSetting.bias_y, CurrentGenerativeSetting.bend_z, CurrentGenerativeSetting.bias_z, CurrentGenerativeSetting.TimeToBend);


        }
        else
        {
            CurvedWorldAnimationGeneralManager.current.SetCurvedWorldParams(CurrentGenerativeSetting.bend_x, CurrentGenerativeSetting.bias_x, CurrentGenerativeSetting.bend_y, CurrentGenerativeSetting.bias_y, CurrentGenerativeSetting.bend_z, CurrentGenerativeSetting.bias_z);

        }

     
        if (mCurrentGameMode == GameMode.Endless)
        {
           
            // Only Endless refreshes the slider here, because its value is the running count of
            // settings. Normal's target is set once in InitGameSession.
            SendCompletitionParams();
        }


    }

    private void UpdateGameParams(bool instantSpeedChange = false)
    {
        // Default speed, turbo speed and the time to reach them all come from the current
        // generative setting.
        MainCylinderController.current.SetSessionSpeeds(CurrentGenerativeSetting.AvatarDefaultSpeed, CurrentGenerativeSetting.AvatarMaTurboSpeed, CurrentGenerativeSetting.NewSpeedReachTime, instantSpeedChange);
    }

    //called only by the LevelGenerator, and only when a new section is need. Does not call GenModeSectionRequested
    public HelixSectionData GetNextSectionData()
    {
        return mGenerativeModel.GetNextSectionData();
    }

    /// <summary>
    /// Both counters rise on every flag taken. Endless always advances on taken flags. Normal
    /// advances on them only when the list is not driven by drawn flags.
    /// </summary>
    public void NewFlagTakenInThisSession()
    {
        FlagsTakenInThisSession++;
        FlagsTakenForCurentGenerativeSetting++;

        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                // The check uses >=, and the counter is reset when the setting changes, so each
                // setting triggers one advance.
                if (FlagsTakenForCurentGenerativeSetting >= CurrentGenerativeSetting.FlagsForNextSettings)
                {

                    ShouldGoToNextSession();
                }
                break;

            case GameMode.Normal:
                //forzadura se gioco Normal ma non voglio basarmi sui flags
                if (!GenerativeSettingsList.isLevelGenerationBasedOnFlagsDrawn)
                {
                    Debug.Log("Come Endless!");
                    if (FlagsTakenForCurentGenerativeSetting >= CurrentGenerativeSetting.FlagsForNextSettings)
                    {

                        ShouldGoToNextSession();
                    }
                }
                break;


        }


    }

    /// <summary>
    /// Only counted and exposed through GetFlagsMissedInThisSession; it has no effect on how the
    /// session progresses.
    /// </summary>
    public void NewFlagMissedInThisSession()
    {
        FlagMissedInThisSession++;
    }

    //called when a new flag is drawn
    //at the moment only works in Endless mode
    public void GenModeFlagShowed()
    {
        // FlagsShowed is counted in both modes, but only an Endless list driven by drawn flags
        // advances from here, alongside the taken-flag check in NewFlagTakenInThisSession.
        FlagsShowed++;

        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                if (GenerativeSettingsList.isLevelGenerationBasedOnFlagsDrawn)
                {
                    if (FlagsShowed >= CurrentGenerativeSetting.FlagsForNextSettings)
                    {
                        ShouldGoToNextSession();
                    }
                }
                break;

            case GameMode.Normal:
                break;

        }

    }

    private void ShouldGoToNextSession()
    {
        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                // The boost is computed before SetNextGenerativeSettings increments the count, so
                // the first advance gives 0. For example, 3 changes × 0.5 = 1.5, which a
                // MaxEndlessSpeedBoost of 1.0 caps at 1.0.
                MainCylinderController.current.EndlessLoopIncrementalSpeed = AbsoluteTotalGenerativeSettingsInThisSession * EndlessSpeedBoostIncrement;

                if (MainCylinderController.current.EndlessLoopIncrementalSpeed > MaxEndlessSpeedBoost)
                {
                    MainCylinderController.current.EndlessLoopIncrementalSpeed = MaxEndlessSpeedBoost;
                }

                // Every Endless advance lowers the dynamic difficulty balance index by one.
                DynamicDifficultyBalanceSystem.current.UpdateDifficultyBalanceIndex(-1f);
                SetNextGenerativeSettings();
                break;

            case GameMode.Normal:
                //don't wanna go to next if I'm ending the level, I don't want more content!
                if (!CurrentGenerativeSetting.isLevelEndSetting)
                {
                    // Without this check, a level-end setting would keep advancing and generate
                    // content past the end of the level.
                    SetNextGenerativeSettings();
                }
             
                break;

        }

        
    }


    /// <summary>
    /// An index at or beyond the count logs an error and falls back to the first prefab of the
    /// list.
    /// </summary>
    public GameObject GetSectionPrefab(int index)
    {
        if (index < CurrentGameMode_SO.StandardSectionsList.Count)
        {
            return CurrentGameMode_SO.StandardSectionsList[index];
        }

        Debug.LogError("GAME MODE MANAGER - StandardSectionsList INDEX OUT OF RANGE: Check current Settings!!!");
        return CurrentGameMode_SO.StandardSectionsList[0];
    }

    /// <summary>
    /// Same fallback as GetSectionPrefab, applied to the flag sections list.
    /// </summary>
    public GameObject GetFlagPrefab(int index)
    {
        if (index < CurrentGameMode_SO.FlagsSectionsList.Count)
        {
            return CurrentGameMode_SO.FlagsSectionsList[index];
        }

        Debug.LogError("GAME MODE MANAGER - FlagsSectionsList INDEX OUT OF RANGE: Check current Settings!!!");
        return CurrentGameMode_SO.FlagsSectionsList[0];
    }

    /// <summary>
    /// Same fallback as GetSectionPrefab, applied to the other-items list.
    /// </summary>
    public GameObject GetOtherItemPrefab(int index)
    {
        if (index < CurrentGameMode_SO.OtherItemsSectionsList.Count)
        {
            return CurrentGameMode_SO.OtherItemsSectionsList[index];
        }

        Debug.LogError("GAME MODE MANAGER - OtherItemsSectionsList INDEX OUT OF RANGE: Check current Settings!!!");
        return CurrentGameMode_SO.OtherItemsSectionsList[0];
    }

    /// <summary>
    /// Endless sends the number of settings passed and the flags needed per setting. Normal sends
    /// the level to play and the level's total flags.
    /// </summary>
    private void SendCompletitionParams()
    {
        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                GameSceneController.current.SetLevelCompletitionSlider(mCurrentGameMode, AbsoluteTotalGenerativeSettingsInThisSession, CurrentGenerativeSetting.FlagsForNextSettings);
                break;

            case GameMode.Normal:
                GameSceneController.current.SetLevelCompletitionSlider(mCurrentGameMode, HyperAppController.current.GetLevelToPlay(), GetCurrentLevelTotalFlags());
                break;

        }

    }



    /// <summary>
    /// Sums FlagsForNextSettings over every entry except the last. For [5, 5, 3] it returns 10, and
    /// a single-entry list returns 0.
    /// </summary>
    public int GetCurrentLevelTotalFlags()
    {
        int totalFlags = 0;
        for (int i = 0; i < GenerativeSettingsList.GenerativeSettingsList.Count-1; i++)
        {
            totalFlags += GenerativeSettingsList.GenerativeSettingsList[i].FlagsForNextSettings;
        }

        return totalFlags;
    }

    public int GetFlagsTakenInThisSession()
    {
        return FlagsTakenInThisSession;
    }

    public int GetFlagsMissedInThisSession()
    {
        return FlagMissedInThisSession;
    }



    /// <summary>
    /// Endless draws a random index in [EndlessRestartIndex, Count). Normal advances the shared
    /// GenerativeSettingsListCurrentIndex as a side effect and returns it.
    /// </summary>
    private int ChooseEndlessGenSettingsToPlay()
    {
        int randomSectionIndex;
        switch (mCurrentGameMode)
        {
            case GameMode.Endless:
                randomSectionIndex = Random.Range(GenerativeSettingsList.EndlessRestartIndex, GenerativeSettingsList.GenerativeSettingsList.Count);
                break;

            case GameMode.Normal:
            default:
                GenerativeSettingsListCurrentIndex++;
                randomSectionIndex = GenerativeSettingsListCurrentIndex;
                break;
        }
        return randomSectionIndex;
    }
}
