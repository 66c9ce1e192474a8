/*
 * Tracks the player's progress through an ordered list of challenge assets, one active at a time.
 * The active index and completion count are kept in PlayerPrefs, and per-game sessions of tracked
 * values are kept in MyDataManager.hyperChallengeTrackedParamsList. Game code calls
 * GameSessionStart, then AddTrackedParamToSession for each value, then GameSessionEnd.
 * GetChallengeStatusInfo folds the stored sessions into a HyperChallengeInfo using the active
 * challenge's rule, and caches it until tracked data changes. NotifyChallengeCompleted moves to
 * the next challenge, clears the sessions and raises the new-challenge notification.
 */
using System.Collections.Generic;
using UnityEngine;

public class HyperChallengeSystemGeneralManager : MonoBehaviour
{
    public static HyperChallengeSystemGeneralManager current;

    /// <summary>
    /// When set, InitMe and StartNewChallenge treat every challenge as finished.
    /// </summary>
    [SerializeField] bool DISABLE_CHALLENGE_SYSTEM;
    /// <summary>
    /// Enables the detailed session dump in BuildChallengeInfoStatus, and only in non-release
    /// builds.
    /// </summary>
    [SerializeField] bool DEBUG_CHALLENGES;
    [SerializeField] List<HyperChallengeScriptableObject> HyperChallengesList;
    /// <summary>
    /// Persisted through SaveData; it only ever increases, in NotifyChallengeCompleted.
    /// </summary>
    int TotalChallengesCompletedSoFar = 0;

    HyperChallengeScriptableObject CurrentChallenge;
    HyperChallengeTrackedParamsSession CurrentGameSession;
    HyperChallengeInfo CurrentChallengeInfoStatus;
    bool isChallengeInfoCachevalid = false;

    /// <summary>
    /// -1 means nothing is saved yet (first run). A value equal to the list count means all
    /// challenges are done.
    /// </summary>
    int CurrentChallengeIndex = -1;
    /// <summary>
    /// Position of the open session in the stored sessions list; it is re-derived from the list
    /// count on load, reset and session override.
    /// </summary>
    int CurrentGameSessionIndex = -1;

      
    bool NotifyNewChallenge = false;

    /// <summary>
    /// When more sessions than this are stored at a session end, all of them are discarded.
    /// </summary>
    int MaxSessionsToTryChallenge = 100;

    /// <summary>
    /// Prefix for the PlayerPrefs keys written by SaveData and read by LoadData.
    /// </summary>
    string HyperChallengeDataPrefix = "HyperChallengeDataPrefix_";

    void Awake()
    {
        current = this;
    }


    void Start()
    {
        InitMe();
    }

    void InitMe()
    {
        LoadData();
        Debug.Log("HyperChallenge::InitMe Challenges TOTAL:"+ HyperChallengesList.Count.ToString() + "TotalChallengesCompletedSoFar:"+ TotalChallengesCompletedSoFar.ToString() +" CurrentChallengeIndex:" + CurrentChallengeIndex.ToString());

        // LoadData leaves the index at -1 only when no index key exists, so this marks the first
        // run.
        if (CurrentChallengeIndex == -1)
        {
            StartFirstRun();
        }
        else
        {
            // An index saved at or past the end, or the disable switch, means no active challenge.
            if (CurrentChallengeIndex >= HyperChallengesList.Count || DISABLE_CHALLENGE_SYSTEM)
            {
                //alla challenges completed!
                if (!m_AppController.current.isReleaseVersion)
                {
                    Debug.Log("HyperChallenge:: InitMe :: CurrentChallengeIndex >= HyperChallengesList.Count SETTING TO NULL");
                }
                CurrentChallenge = null;
                DisableNotificationOfNewChallenge();

            }
            else
            {
                CurrentChallenge = HyperChallengesList[CurrentChallengeIndex];
                // A challenge restored from save is announced again on every launch until the home
                // screen is opened.
                EnableNotificationOfNewChallenge();
                if (!m_AppController.current.isReleaseVersion)
                {
                    Debug.Log("HyperChallenge:: InitMe :: CurrentChallenge Loaded: Mission" + CurrentChallenge.MissionString);
                }
            }
        }


    }
    

    void StartFirstRun()
    {
        Debug.Log("HyperChallenge:: isFirstRUN!!");

        StartNewChallenge();
        // On first run the first challenge is started without the new-challenge notification.
        DisableNotificationOfNewChallenge();
    }

    void StartNewChallenge()
    {

        Debug.Log("HyperChallenge::StartNewChallenge!! Challenges TOTAL:" + HyperChallengesList.Count.ToString() + "TotalChallengesCompletedSoFar:" + TotalChallengesCompletedSoFar.ToString() + " CurrentChallengeIndex:" + CurrentChallengeIndex.ToString());

        // From -1 on first run this becomes 0, the first challenge.
        CurrentChallengeIndex++;
        if (CurrentChallengeIndex >= HyperChallengesList.Count || DISABLE_CHALLENGE_SYSTEM)
        {
            //alla challenges completed!
            CurrentChallengeIndex = HyperChallengesList.Count;
            // The index is clamped to the list count before saving, so a later launch sees it as
            // all completed rather than past the end.
            SaveData();
            CurrentChallenge = null;
            DisableNotificationOfNewChallenge();
            if (!m_AppController.current.isReleaseVersion)
            {
                Debug.LogError("ALL CHALLENGES COMPLETED!! CODE ACTIONS HERE!");
            }
        }
        else
        {
            CurrentChallenge = HyperChallengesList[CurrentChallengeIndex];
            if (!m_AppController.current.isReleaseVersion)
            {
                Debug.Log("CurrentChallenge NEW: Mission" + CurrentChallenge.MissionString);
            }
            CurrentGameSession = null;
            // Progress never carries over: the stored sessions of the previous challenge are
            // cleared.
            ResetChallengeTrackedParams();
            EnableNotificationOfNewChallenge();
            SaveData();
        }
        
    }

    public HyperChallengeInfo GetChallengeStatusInfo()
    {

        // Callers must handle null, which means no challenge remains.
        if (CurrentChallenge == null)
        {
            if (!m_AppController.current.isReleaseVersion)
            {
                Debug.Log("GetChallengeStatusInfo called. CurrentChallenge == null NO MORE CHALLENGES AVAILABLE. Returning NULL");
            }
            return null;
        }

        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("GetChallengeStatusInfo called. Building ChallengeInfoStatus");
        }

        // The cache is invalidated when a session ends, when a temporary session is removed, when
        // a param is added, and on reset.
        // Otherwise the last built info is returned unchanged.
        if (isChallengeInfoCachevalid)
        {
            return CurrentChallengeInfoStatus;
        }
        else
        {
            BuildChallengeInfoStatus();
            isChallengeInfoCachevalid = true;
            return CurrentChallengeInfoStatus;
        }

        
    }

    public HyperChallengeScriptableObject GetCurrentChallengeSO()
    {
        return CurrentChallenge;
    }

    /// <summary>
    /// Rebuilds the status from scratch for the current challenge. The first of the three check
    /// flags that is set decides the rule, and only the over-Param_1 rule honours the asset's
    /// ForceOnlyLastSession. The between and equal rules always judge the last value only.
    /// </summary>
    void BuildChallengeInfoStatus()
    {
        CurrentChallengeInfoStatus = new HyperChallengeInfo();

        HyperChallengeTrackedParameter ParamToCheck = CurrentChallenge.ParameterToTrack;

        int ResultValue = 0;

        bool ForceOnlyLastSession = false;

        // Colour tags in rich-text form, appended to the subtitle shown to the player.
        string OnlyThisSessionString = " <#FFFFFF>[ <b>IN ONE SESSION <#FFFFFF>]";

        if (CurrentChallenge.CheckIfOverParam_1)
        {
            ResultValue = GetValueReachedOfTrackedParam(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), CurrentChallenge.ForceOnlyLastSession);

            ForceOnlyLastSession = CurrentChallenge.ForceOnlyLastSession;

            CurrentChallengeInfoStatus.CurrentSliderValue = ResultValue;
            CurrentChallengeInfoStatus.TotalSliderValue = CurrentChallenge.Param_1;
            // "@1" in the mission text is replaced by Param_1. For example, "Collect @1 coins"
            // with Param_1 = 50 becomes "Collect 50 coins".
            CurrentChallengeInfoStatus.ChallengeMission = CurrentChallenge.MissionString.Replace("@1", CurrentChallenge.Param_1.ToString());
            // Example: Param_1 = 10 and a reached value of 12 mark it completed, with the slider
            // at 12 of 10.
            if (ResultValue >= CurrentChallenge.Param_1)
            {
                CurrentChallengeInfoStatus.isCompleted = true;
            }
            else
            {
                CurrentChallengeInfoStatus.isCompleted = false;
            }
        }
        else if (CurrentChallenge.CheckIfBetweenParam_1AndParam_2)
        {
            ResultValue = GetValueReachedOfTrackedParam(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), true);

            ForceOnlyLastSession = true;

            CurrentChallengeInfoStatus.TotalSliderValue = CurrentChallenge.Param_2;
            CurrentChallengeInfoStatus.ChallengeMission = CurrentChallenge.MissionString.Replace("@1", CurrentChallenge.Param_1.ToString()).Replace("@2", CurrentChallenge.Param_2.ToString());
            // Both bounds are inclusive, and the slider is all or nothing. With Param_1 = 3 and
            // Param_2 = 5, a value of 4 shows 5/5 completed, while 6 shows 0/5.
            if (ResultValue >= CurrentChallenge.Param_1 && ResultValue <= CurrentChallenge.Param_2)
            {
                CurrentChallengeInfoStatus.isCompleted = true;
                CurrentChallengeInfoStatus.CurrentSliderValue = CurrentChallenge.Param_2;
            }
            else
            {
                CurrentChallengeInfoStatus.isCompleted = false;
                CurrentChallengeInfoStatus.CurrentSliderValue = 0;
            }
        }
        else if (CurrentChallenge.CheckIfEqualParam_1)
        {
            ResultValue = GetValueReachedOfTrackedParam(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), true);

            ForceOnlyLastSession = true;

            CurrentChallengeInfoStatus.CurrentSliderValue = ResultValue;
            CurrentChallengeInfoStatus.TotalSliderValue = CurrentChallenge.Param_1;
            CurrentChallengeInfoStatus.ChallengeMission = CurrentChallenge.MissionString.Replace("@1", CurrentChallenge.Param_1.ToString());
            if (ResultValue == CurrentChallenge.Param_1)
            {
                CurrentChallengeInfoStatus.isCompleted = true;
            }
            else
            {
                CurrentChallengeInfoStatus.isCompleted = false;
                // Overshooting the exact target empties the slider. For example, a target of 7
                // with a value of 9 shows 0/7.
                if (ResultValue > CurrentChallenge.Param_1)
                {
                    CurrentChallengeInfoStatus.CurrentSliderValue = 0;
                }
            }
        }
        else
        {
            // With no rule flag set, the challenge can never complete: the slider is fixed at 0 of
            // 1.
            Debug.LogError("HyperChallenge::ERROR NO RULE TO CHECK IF COMPLETED!!! Verify Challenge");

            ResultValue = GetValueReachedOfTrackedParam(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), CurrentChallenge.ForceOnlyLastSession);

            ForceOnlyLastSession = CurrentChallenge.ForceOnlyLastSession;

            CurrentChallengeInfoStatus.ChallengeMission = CurrentChallenge.MissionString.Replace("@1", CurrentChallenge.Param_1.ToString()).Replace("@2", CurrentChallenge.Param_2.ToString());
            CurrentChallengeInfoStatus.CurrentSliderValue = 0;
            CurrentChallengeInfoStatus.TotalSliderValue = 1;
            CurrentChallengeInfoStatus.isCompleted = false;
        }


        if (ForceOnlyLastSession)
        {
            // The subtitle field starts null, and string concatenation treats null as empty, so
            // the first append yields just the tag text.
            CurrentChallengeInfoStatus.ChallengeMissionSubtitle += OnlyThisSessionString;
        }

        if (CurrentChallenge.GameModeStringID.Trim() == string.Empty)
        {
            CurrentChallengeInfoStatus.ChallengeMissionSubtitle += " <#FFFFFF>[ <b>ANY GAME MODE <#FFFFFF>]" ;
        }
        else
        {
            // The untrimmed ID is used for the name lookup here, whereas the emptiness check above
            // uses the trimmed ID.
            CurrentChallengeInfoStatus.ChallengeMissionSubtitle += " ["+ GameModesDataListManager.current.GetGameModeNameByStringID(CurrentChallenge.GameModeStringID) + "]";
        }


        if (!m_AppController.current.isReleaseVersion && DEBUG_CHALLENGES)
        {
            Debug.Log("HyperChallenge::BuildChallengeInfoStatus: SessionInfo MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count:" + MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count.ToString());

            Debug.Log("_ _ _ _ _ _START_ _ _ _ _ _");
            foreach (HyperChallengeTrackedParamsSession Session in MyDataManager.hyperChallengeTrackedParamsList.SessionsList)
            {
                Debug.Log("Session.GameModeStringID:" + Session.GameModeStringID + " Session.gameMode:" + Session.gameMode.ToString() + " Session.TrackedParamsList.Count:" + Session.TrackedParamsList.Count.ToString());

                foreach (HyperChallengeTrackedParamItem ParamItem in Session.TrackedParamsList)
                {
                    Debug.Log("HyperChallengeTrackedParamItem: " + ParamItem.TrackedParameter.ToString() + " ParamItem.Value:" + ParamItem.Value.ToString());
                }

                Debug.Log("_ _ _ _ _ _ROW_ _");
            }
            Debug.Log("_ _ _ _ _ _END_ _ _ _ _ _");

             Debug.Log(":::::CurrentChallengeInfoStatus:::: CurrentChallengeInfoStatus.Mission:" + CurrentChallengeInfoStatus.ChallengeMission + " isCompleted:" + CurrentChallengeInfoStatus.isCompleted.ToString() + " CurrentSliderValue:" + CurrentChallengeInfoStatus.CurrentSliderValue.ToString() + " TotalSliderValue:"+ CurrentChallengeInfoStatus.TotalSliderValue.ToString());
        }
        
    }

    /// <summary>
    /// Chooses how stored values combine for each parameter. LevelsCompleted counts positive
    /// entries, EndlessSector takes the maximum, and everything else is summed. The mode filter
    /// given to each helper is read from CurrentChallenge and trimmed.
    /// </summary>
    int GetValueReachedOfTrackedParam(HyperChallengeTrackedParameter ParamToCheck, string GameModeStringID, bool CheckOnlyLastSession)
    {

        int ResultValue = 0;
        switch (ParamToCheck)
        {
            case HyperChallengeTrackedParameter.LevelsCompleted:

                ResultValue = GetPositiveValuesOccurrenceOfParamInSession(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), CheckOnlyLastSession);

                break;

            case HyperChallengeTrackedParameter.EndlessSector:

                ResultValue = GetMaxValueOfParamInSession(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), CheckOnlyLastSession);

                break;

            default:
                //all sums coins, kills etc...
                ResultValue = GetSumOfParamInSessions(ParamToCheck, CurrentChallenge.GameModeStringID.Trim(), CheckOnlyLastSession);

                break;
        }

        return ResultValue;
    }

    bool isChallengeCompleted()
    {
        // Goes through the cached status, so it reflects the state as of the last rebuild.
        return GetChallengeStatusInfo().isCompleted;
    }

    public void NotifyChallengeCompleted()
    {
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("CURRENT CHALLENGE COMPLETED!");
        }


        // The index is reported before StartNewChallenge advances it, so analytics receives the
        // completed challenge's index.
        InternalAnalyticsManager.current.ChallengeCompletedEvent(CurrentChallengeIndex);
        TotalChallengesCompletedSoFar++;
        StartNewChallenge();
    }

    public void GameSessionStart(string GameModePrefix, GameMode playedGameMode, int level = -1)
    {

        // An unfinished temporary entry left at the end of the stored list is removed before a new
        // session begins.
        CheckAndRemoveLastTemporarySession();
        if (CurrentGameSession == null)
        {
            CurrentGameSession = new HyperChallengeTrackedParamsSession();
            CurrentGameSession.GameModeStringID = GameModePrefix;
            CurrentGameSession.gameMode = playedGameMode;
            CurrentGameSession.Level = level;
            CurrentGameSessionIndex++;
            Debug.Log("HyperChallenge GameSessionStart  OK");
        }
        else
        {
            CurrentGameSession = new HyperChallengeTrackedParamsSession();
            CurrentGameSession.GameModeStringID = GameModePrefix;
            CurrentGameSession.gameMode = playedGameMode;
            CurrentGameSession.Level = level;
            // When a session was still open, it is replaced without being stored, and the index is
            // re-derived from the stored list.
            CurrentGameSessionIndex = MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count -1;
            Debug.LogWarning("HyperChallenge GameSessionStart PREVIOUS SESSION OVERRIDDEN");
        }
    }

    void CheckAndRemoveLastTemporarySession()
    {
        int SessionCount = MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count;

        if (SessionCount > 0)
        {
            // Only the last entry is checked, since a temporary session is always the one most
            // recently added.
            if (MyDataManager.hyperChallengeTrackedParamsList.SessionsList[SessionCount - 1].isTemporarySession)
            {
                MyDataManager.hyperChallengeTrackedParamsList.SessionsList.RemoveAt(SessionCount - 1);
                isChallengeInfoCachevalid = false;

                MyDataManager.current.SaveHyperChallengeListData();
            }
        }

    }

    /// <summary>
    /// Drops every value recorded so far in the open session by replacing its list. Values added
    /// afterwards go into the new list.
    /// </summary>
    public void ClearTemporaryParamsFromCurrentSession()
    {
        if (CurrentGameSession != null)
        {
            CurrentGameSession.TrackedParamsList = new List<HyperChallengeTrackedParamItem>();
        }
        else
        {
            //ERROR: CurrentGameSession should NOT be NULL!
            Debug.LogError("AVOIDED ERROR in ClearTemporaryParamsFromCurrentSession: CurrentGameSession is NULL!");
        }
    }

    public void GameSessionEnd(bool isTemporary)
    {

        // Removing any earlier temporary copy first means repeated temporary ends replace the
        // stored entry rather than stacking up.
        CheckAndRemoveLastTemporarySession();

        isChallengeInfoCachevalid = false;

        if (CurrentGameSession != null)
        {

            // A challenge still unfinished after more than 100 stored sessions starts over from an
            // empty history. The session being closed is still stored below.
            if (MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count > MaxSessionsToTryChallenge)
            {
                //there are too many sessions and challenge (%) must NOT been completed, so:
                //Discard all past sessions and reset data!
                Debug.LogWarning("TOO MANY SESSIONS IN HyperChallenge...Resetting");
                ResetChallengeTrackedParams();
            }

            // With no active challenge, the session is neither stored nor closed.
            if (CurrentChallenge != null)
            {
                // A final end stores the session and closes it. A temporary end stores it but
                // keeps it open for more values and a later end.
                if (!isTemporary)
                {
                    CurrentGameSession.isTemporarySession = isTemporary;
                    MyDataManager.current.AddHyperChallengeSession(CurrentGameSession);
                    CurrentGameSession = null;
                    Debug.Log("HyperChallenge GameSessionEnd OK");
                }
                else
                {
                    CurrentGameSession.isTemporarySession = isTemporary;
                    MyDataManager.current.AddHyperChallengeSession(CurrentGameSession);
                }
            }

        }
        else
        {
            Debug.LogError("HyperChallenge:: GameSessionEnd ERROR: Trying to End a Null Session....Start a session before Closing it!");
        }
    }

    public void AddTrackedParamToSession(HyperChallengeTrackedParameter ParamType, int Value)
    {
        if (CurrentGameSession != null)
        {
            // The cache is cleared even though the value is not stored yet, so a status read
            // mid-session is rebuilt.
            isChallengeInfoCachevalid = false;
            HyperChallengeTrackedParamItem NewParam = new HyperChallengeTrackedParamItem();
            NewParam.TrackedParameter = ParamType;
            NewParam.Value = Value;
            CurrentGameSession.TrackedParamsList.Add(NewParam);
        }
        else
        {
            Debug.LogError("HyperChallenge:: AddTrackedParamToSession ERROR: CurrentGameSession == null :: Start a GameSession Before Adding Parameters! tryingToAdd:ParamType:"+ParamType.ToString());
        }
    }

    public void CheckSpecialParam(HyperChallengeTrackedParameter ParamType, int Value)
    {
        Debug.LogError("HyperChallenge:: ERROR CheckSpecialParam NOT IMPLEMENTED YET: CODE HERE");
    }


    void ResetChallengeTrackedParams()
    {
        isChallengeInfoCachevalid = false;
        MyDataManager.current.ClearHyperChallengeSessions();
        CurrentGameSessionIndex = MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count - 1;
        if (!m_AppController.current.isReleaseVersion)
        {
            Debug.Log("HyperChallenge:: ResetChallengeTrackedParams, CurrentGameSessionIndex:" + CurrentGameSessionIndex.ToString());
        }
    }
    void LoadData()
    {
        // The field's current value is the default, so a missing key keeps -1 or 0.
        CurrentChallengeIndex = PlayerPrefs.GetInt(HyperChallengeDataPrefix + "CurrentChallengeIndex", CurrentChallengeIndex);
        TotalChallengesCompletedSoFar = PlayerPrefs.GetInt(HyperChallengeDataPrefix + "TotalChallengesCompletedSoFar", TotalChallengesCompletedSoFar);
        // The open-session index is not saved; it is derived from the stored sessions list.
        CurrentGameSessionIndex = MyDataManager.hyperChallengeTrackedParamsList.SessionsList.Count - 1;
    }

    void SaveData()
    {
       
        PlayerPrefs.SetInt(HyperChallengeDataPrefix + "CurrentChallengeIndex", CurrentChallengeIndex);
        PlayerPrefs.SetInt(HyperChallengeDataPrefix + "TotalChallengesCompletedSoFar", TotalChallengesCompletedSoFar);
    }

    /// <summary>
    /// Sums every matching item across sessions whose mode matches, or all sessions when the filter
    /// is empty. In last-only mode it returns the value of the last matching item found across
    /// those sessions. For example, sessions {coins 5, coins 3} and {coins 7} give 15, or 7 in
    /// last-only mode.
    /// </summary>
    int GetSumOfParamInSessions(HyperChallengeTrackedParameter ParamType, string GameModeStringID = "" , bool CheckOnlyLastSession = false)
    {
        int result = 0;
        int LastValueFound = 0;
        foreach (HyperChallengeTrackedParamsSession Session in MyDataManager.hyperChallengeTrackedParamsList.SessionsList)
        {

            if (GameModeStringID == string.Empty || GameModeStringID == Session.GameModeStringID)
            {

                foreach (HyperChallengeTrackedParamItem ParamItem in Session.TrackedParamsList)
                {
                    if (ParamItem.TrackedParameter == ParamType)
                    {
                        result += ParamItem.Value;
                        LastValueFound = ParamItem.Value;
                    }
                }
            }
        }

        if (CheckOnlyLastSession)
        {
            return LastValueFound;
        }
        else
        {
            return result;
        }
        
    }


    int GetPositiveValuesOccurrenceOfParamInSession(HyperChallengeTrackedParameter ParamType, string GameModeStringID = "", bool CheckOnlyLastSession = false)
    {
        int result = 0;
        int LastValueFound = 0;
        foreach (HyperChallengeTrackedParamsSession Session in MyDataManager.hyperChallengeTrackedParamsList.SessionsList)
        {
            // Reset on every session, including those skipped by the mode filter, so in last-only
            // mode the result is 1 only if the final stored session matches and has a positive
            // entry.
            LastValueFound = 0;
            if (GameModeStringID == string.Empty || GameModeStringID == Session.GameModeStringID)
            {

                foreach (HyperChallengeTrackedParamItem ParamItem in Session.TrackedParamsList)
                {
                    if (ParamItem.TrackedParameter == ParamType)
                    {
                        if (ParamItem.Value > 0)
                        {
                            // Counts every positive item, not sessions. Sessions with
                            // LevelsCompleted values 1, 0 and 1 give 2, and 1 in last-only mode.
                            result++;
                            LastValueFound = 1;
                        }

                    }
                }
            }
        }

        if (CheckOnlyLastSession)
        {
            return LastValueFound;
        }
        else
        {
            return result;
        }

        
    }


    int GetMaxValueOfParamInSession(HyperChallengeTrackedParameter ParamType, string GameModeStringID = "", bool CheckOnlyLastSession = false)
    {
        // Starts at 0, so zero or negative values never raise the maximum and the result is at
        // least 0. Last-only mode returns the last matching value as stored, which may be
        // negative.
        int result = 0;
        int LastValueFound = 0;
        foreach (HyperChallengeTrackedParamsSession Session in MyDataManager.hyperChallengeTrackedParamsList.SessionsList)
        {

            if (GameModeStringID == string.Empty || GameModeStringID == Session.GameModeStringID)
            {

                foreach (HyperChallengeTrackedParamItem ParamItem in Session.TrackedParamsList)
                {
                    if (ParamItem.TrackedParameter == ParamType)
                    {
                        LastValueFound = ParamItem.Value;
                        if (ParamItem.Value > result)
                        {
                            result = ParamItem.Value;
                        }

                    }
                }
            }
        }

        if (CheckOnlyLastSession)
        {
            return LastValueFound;
        }
        else
        {
            return result;
        }
    }

    /// <summary>
    /// The flag is memory-only; InitMe sets it again on each launch while a challenge is active.
    /// </summary>
    void EnableNotificationOfNewChallenge()
    {
        NotifyNewChallenge = true;
    }

    public void DisableNotificationOfNewChallenge()
    {
        NotifyNewChallenge = false;
    }

    public bool isNotificationOfNewChallengeActive()
    {
        return NotifyNewChallenge;
    }

}

/// <summary>
/// Status snapshot built by BuildChallengeInfoStatus. The slider fields give progress as current
/// out of total, and the subtitle carries the session and game-mode tags.
/// </summary>
public class HyperChallengeInfo
{
    public string ChallengeMission;
    public string ChallengeMissionSubtitle;
    public int TotalSliderValue;
    public int CurrentSliderValue;
    public bool isCompleted;

}
