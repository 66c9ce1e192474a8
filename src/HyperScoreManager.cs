using UnityEngine;

/// <summary>
/// Holds the all-time total score and the session score with its best record, persisted through
/// ObscuredPrefs and reported to two leaderboards.
/// </summary>
public class HyperScoreManager : MonoBehaviour {
    public static HyperScoreManager current;

    //Session
    [SerializeField]
    private bool ResetSessionScoreOnAppRestart = true;

    private string DataPrefix = "_HyperScoreManager_";

    //Var exported
    private int TotalScore; //Total Global stars collection. Also used for Leaderboards.
    private int CurrentSessionScore; //You can use this if you want a score system that spam to the user at endgame mode. It's reset at app restart (if you don't disable the feature).
    private int CurrentSessionScoreRecord;

    private bool isAppRestart = true;

    private bool isUsingPlayerprefsForMedalsData = true;

    private void Awake() {
        current = this;
        LoadScore();
    }

    private void Start() {
        // On launch, any session score carried over from the previous run is first checked as a
        // record and sent to the leaderboard, then reset, so a session's best is not lost by
        // quitting.
        if (isAppRestart) {
            if (IsSessionScoreRecord()) {
                UpdateSessionScoreRecord(); //Feel happy about yourself. Congratulate with the user (no visualy feedbacks on screen).
                                            //This method also send the score to the leaderboards.
            }
            else {
                CheckAndSyncSessionRecordScore();
            }

            if (ResetSessionScoreOnAppRestart) {
                ResetSessionScore();
            }

            isAppRestart = false;

        }
    }

    //-------------------------------------------------------------------
    public void UpdateTotalScore(int LevelScoreToAdd, int GameModeScoreIndex = 0) {
        //Call this method only once at end of level, otherwise it'll recalculate the score with the same parameter more times than you want!

        if (GameModeScoreIndex == 0) {
            // Only game mode index zero adds to the total; other indices are ignored.
            TotalScore += LevelScoreToAdd;
            SaveScore();
            // The leaderboard submit is delayed, so several updates inside that window send only
            // the final total each time.
            Invoke("SendTotalScoreToLeaderboards", 0.7f);
        }
    }

    private void SendTotalScoreToLeaderboards() {
        if (!m_AppController.current.isReleaseVersion) {
            Debug.Log("SendScoreToLeaderboards TotalScore:" + TotalScore);
        }

        //This method check if the user is authenticaded. Call this only once at the end of the game after all TotalScore updates are done.
        CrossPlatformNativesManager.current.SendScoreToLeaderboard(GeometrySlalomLeaderboardsGlobalID.GeometrySlalomGlobalLead.ToString(), TotalScore);
    }

    //-----------------------
    public void InitSessionScore() {
        ResetSessionScore();
    }

    /// <summary>
    /// Resetting the session also clears combo and morale in the commentary system and saves them,
    /// so the two stay in step.
    /// </summary>
    public void ResetSessionScore() {
        //Let's reset the Combo Score also
        InGameCommentaryActionSystemDataManager.current.ResetCombo();
        InGameCommentaryActionSystemDataManager.current.ResetMorale();
        InGameCommentaryActionSystemDataManager.current.SaveData();

        CurrentSessionScore = 0;
		SaveScore();
    }

    public void UpdateSessionScore(int LevelScoreToAdd) {
		CurrentSessionScore += LevelScoreToAdd;
        SaveScore();
    }

    public bool IsSessionScoreRecord() {
        if (CurrentSessionScore > CurrentSessionScoreRecord) {
            return true;
        }

        return false;
    }

    public bool IsTemporarySessionRecord() {
        // Counts the bolts of the level in progress as well, so a record can be shown before they
        // are added to the session score.
        if ((CurrentSessionScore + InGameCanvasManager.current.GetTotalBolts()) > CurrentSessionScoreRecord) {
            return true;
        }

        return false;
    }

    public void UpdateSessionScoreRecord() {
        if (!IsSessionScoreRecord()) {
            return;
        }

        // The record is stored and sent only when it is strictly higher, so the leaderboard is not
        // hit on ties.
        CurrentSessionScoreRecord = CurrentSessionScore;

        //Save Score Record to leaderboards - Heavy reduce cross app performance. Called only when a new record has been achieved.
        SendBestSessionScoreScoreToLeaderboards();

        SaveScore();

    }

    public void OpenLeaderboards() {
        CrossPlatformNativesManager.current.ShowLeaderboardsUI(string.Empty);
    }

    public int GetCurrentSessionScore() {
        return CurrentSessionScore;
    }

    public int GetCurrentSessionScoreRecord() {
        return CurrentSessionScoreRecord;
    }

    public float GetLevelCompletitionPercentage() {
        int TakenLevelGates = GameModeManager.current.GetFlagsTakenInThisSession();
        int TotalLevelGates = GameModeManager.current.GetCurrentLevelTotalFlags();
        int MissedLevelGates = GameModeManager.current.GetFlagsMissedInThisSession();
        float LevelCompletitionPercentage = 0f;

        if (TotalLevelGates > 0) {
            // Missed gates count as passed, so this measures progress through the level rather
            // than success; for example 6 taken and 2 missed of 10 gives 80. A level with no gates
            // gives 0, and the result is capped at 100.
            LevelCompletitionPercentage = (float)(TakenLevelGates + MissedLevelGates) / (float)TotalLevelGates * 100;
        }

        if (LevelCompletitionPercentage > 100) {
            LevelCompletitionPercentage = 100;
        }

        if (!m_AppController.current.isReleaseVersion) {
            Debug.LogWarning("GetLevelCompletitionPercentage: TakenGatesInLevel:" + TakenLevelGates + " MissedGatesInLevel:" + MissedLevelGates + " TotalLevelGates:" + TotalLevelGates
            + " LevelCompletitionPercentage:" + LevelCompletitionPercentage);
        }

        return LevelCompletitionPercentage;
    }

    private void SendBestSessionScoreScoreToLeaderboards() {
        if (!m_AppController.current.isReleaseVersion) {
            Debug.Log("SendScoreToLeaderboards CurrentSessionScoreRecord:" + CurrentSessionScoreRecord);
        }

        CrossPlatformNativesManager.current.SendScoreToLeaderboard("BestScoreLeadID", CurrentSessionScoreRecord);
    }

    private void CheckAndSyncSessionRecordScore() {
        if (!m_AppController.current.isReleaseVersion) {
            Debug.LogError("HyperScoreManager CheckAndSyncSessionRecordScore DISABLED!");
        }
    }


    private void LoadScore() {
        TotalScore = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(DataPrefix + "TotalScore", TotalScore);
        CurrentSessionScore = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(DataPrefix + "CurrentSessionScore", CurrentSessionScore);
        CurrentSessionScoreRecord = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(DataPrefix + "CurrentSessionScoreRecord", CurrentSessionScoreRecord);
        isUsingPlayerprefsForMedalsData = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(DataPrefix + "isUsingPlayerprefsForMedalsData", isUsingPlayerprefsForMedalsData);
    }

    private void SaveScore() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(DataPrefix + "TotalScore", TotalScore);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(DataPrefix + "CurrentSessionScore", CurrentSessionScore);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(DataPrefix + "CurrentSessionScoreRecord", CurrentSessionScoreRecord);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(DataPrefix + "isUsingPlayerprefsForMedalsData", isUsingPlayerprefsForMedalsData);

    }


    /// <summary>
    /// Medals are kept in plain PlayerPrefs keyed by prefix, mode and level, and only ever
    /// increase.
    /// </summary>
    public void SetLevelMedal(string GameModeSTR, int levelNumber, int MedalIndex) {
        if (isUsingPlayerprefsForMedalsData) {
            if (PlayerPrefs.GetInt(DataPrefix + GameModeSTR + levelNumber, 0) < MedalIndex) {
                PlayerPrefs.SetInt(DataPrefix + GameModeSTR + levelNumber, MedalIndex);
            }
        }
    }

    public int GetLevelMedal(string GameModeSTR, int levelNumber) {
        if (isUsingPlayerprefsForMedalsData) {
            return PlayerPrefs.GetInt(DataPrefix + GameModeSTR + levelNumber);
        }

        return 0;
    }

}
