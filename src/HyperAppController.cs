/*
 * Tracks the level to play and the highest level reached, and persists both through ObscuredPrefs.
 * It pushes the current level into the game page state held by AppStatesManager. Advancing
 * increments the level, saves it and republishes it. GetLevelSettingToLoadForCurrentLevel turns a
 * level number that may run past the level list into an index inside that list. In non-release
 * builds a debug flag lets the page state's level number override the stored one.
 */
using UnityEngine;

public class HyperAppController : MonoBehaviour {
	public static HyperAppController current;
	private AppStatesManager mAppStatesManager;

    private string DataPrefix = "_HyperAppController_";

    [SerializeField]
    private bool DEBUG_ManualLevelSelect = false;

    //Var exported
    private int LevelToPlay;
	private int GameModeIndex;
	private int HighestLevelUnlocked;

	private void Awake() {
		current = this;
		// Needs m_AppController.current to be assigned before this Awake runs, since
		// AppStatesManager is fetched from it.
		mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
	}

	/// <summary>
	/// Loading must come first, or the page state would receive the field's initial 0 instead of
	/// the saved level.
	/// </summary>
	private void Start() {
		LoadGameStatus();
        SetCurrentLevelToPlay();
    }

    /// <summary>
    /// Always sets Normal mode and the Easy group, whatever mode the page state held before.
    /// </summary>
    private void SetCurrentLevelToPlay() {
        mAppStatesManager.gamePageState.GameModeIndex = GameModeIndex; //Normal
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Normal;
        mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;
        mAppStatesManager.gamePageState.ActualLevelNumber = GetLevelToPlay();
    }

    public void SelectManualLevelToPlay(int level) {
        LevelToPlay = level;
        SetCurrentLevelToPlay();

        HyperScoreManager.current.ResetSessionScore();

        GameSceneController.current.RE_StartGame_BTN();
    }

    /// <summary>
    /// HighestLevelUnlocked only grows: moving to a lower level through SelectManualLevelToPlay and
    /// then advancing never lowers it.
    /// </summary>
    public void SetNextLevelIndex() {
        LevelToPlay++;
		if (HighestLevelUnlocked < LevelToPlay) { HighestLevelUnlocked = LevelToPlay; }
		SaveGameStatus();
        SetCurrentLevelToPlay();
    }

    public int GetLevelToPlay() {
        if (DEBUG_ManualLevelSelect && !m_AppController.current.isReleaseVersion) {
            ForceManualLevelsSelect();
        }

        return LevelToPlay;
    }

    public int GetHighestLevelUnlocked() {
        return HighestLevelUnlocked;
    }

    /// <summary>
    /// A negative page-state number is clamped to 0 and written back before being copied into
    /// LevelToPlay.
    /// </summary>
    private void ForceManualLevelsSelect() {
        if (mAppStatesManager.gamePageState.ActualLevelNumber < 0) {
            mAppStatesManager.gamePageState.ActualLevelNumber = 0;
        }

        LevelToPlay = mAppStatesManager.gamePageState.ActualLevelNumber;

    }

    public int GetLevelSettingToLoadForCurrentLevel() {
        int numberOfLevelsToCheckInArray = 5; //Check the first # international levels to see if there are secondary copies to be used
        int actualLevelsCount = GameModeManager.current.CurrentGameMode_SO.Levels_EASY_LevelsList.Count;
        int additionalLevelsCount = actualLevelsCount - numberOfLevelsToCheckInArray;

        int LevelSettingToLoad = -1;

        // The level a screen picked for a Normal game (home, level select, missions) is the one played.
        if (mAppStatesManager.gamePageState.CurrentGameMode == GameMode.Normal) { LevelToPlay = mAppStatesManager.gamePageState.ActualLevelNumber; }

        // Levels past the list wrap around but skip the first five entries. With 20 levels,
        // additional is 15, so level 23 loads (18 % 15) + 5 = 8 with seed offset 3, level 34 loads
        // 19, and level 35 loads 5 again. Levels inside the list load their own index with offset
        // 0.
        if (LevelToPlay >= actualLevelsCount) {
            LevelSettingToLoad = ((LevelToPlay - numberOfLevelsToCheckInArray) % additionalLevelsCount) + numberOfLevelsToCheckInArray;
            mAppStatesManager.gamePageState.PseudoSeedOffset = (LevelToPlay - numberOfLevelsToCheckInArray) % additionalLevelsCount;
        }
        else {
            LevelSettingToLoad = LevelToPlay;
            mAppStatesManager.gamePageState.PseudoSeedOffset = 0;
        }

        if (!m_AppController.current.isReleaseVersion) {
            Debug.Log("HyperAppController GetLevelSettingToLoadForCurrentLevel - LevelToPlay:" + LevelToPlay + "  Level_SO_Index:" + LevelSettingToLoad);
        }

        return LevelSettingToLoad;
    }



    //SAVE - LOAD
    private void LoadGameStatus() {
        // The current field values act as defaults, so a first run starts both at 0.
        LevelToPlay = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(DataPrefix + "LevelToPlay", LevelToPlay);
        HighestLevelUnlocked = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(DataPrefix + "HighestLevelUnlocked", HighestLevelUnlocked);
    }

	private void SaveGameStatus() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(DataPrefix + "LevelToPlay", LevelToPlay);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(DataPrefix + "HighestLevelUnlocked", HighestLevelUnlocked);
	}

	/// <summary>
	/// Saving on disable persists changes that SetNextLevelIndex did not save, such as a manual
	/// level selection.
	/// </summary>
	private void OnDisable() {
		SaveGameStatus();
	}

}
