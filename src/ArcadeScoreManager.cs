using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine.UI;



/// <summary>
/// Keeps best results per world and level, totals them with achievement points and pushes totals to
/// online leaderboards. Other scripts reach it through the static current set in Awake.
/// </summary>
public class ArcadeScoreManager : MonoBehaviour {


    public static ArcadeScoreManager current;

  



    string ArcadeScorePlayerPrefsPrefix = "ArcadeScoreManager_";


    private void Awake()
    {
        // Set before anything else runs so other scripts' Start methods can use current.
        current = this;

        // Loaded in Awake so Start's first total already includes the achievement points.
        loadExtraScores();
       
    }



    private void Start()
    {
        GetTotalScore();
    }



    #region EXTRA SCORES AND HIGHSCORE SAVE AND UPDATE


    



    /// <summary>
    /// Held between SendHighScoreToLeaderboards and the delayed Invoke, which takes no arguments. A
    /// second send within the delay overwrites them, so only the latest group is submitted.
    /// </summary>
    string DelayedPlanetLead=string.Empty;

    int DelayedPlanetLeadScore = 0;

    int AchievementsProgressiveScore = 0;


    public void AddAchievementsScore(int score)
    {

        // The addition is not checked, so a very large running total wraps into negative values.
        AchievementsProgressiveScore += score;
        SaveExtraScores();

        // Also tells the rank manager that the score changed, so it can re-evaluate the rank.
        InvalidateTotalScoreCache();
    }


    void loadExtraScores()
    {
        AchievementsProgressiveScore = ObscuredPrefs.GetInt(ArcadeScorePlayerPrefsPrefix + "AchievementsProgressiveScore", AchievementsProgressiveScore);
    }



    void SaveExtraScores()
    {
        ObscuredPrefs.SetInt(ArcadeScorePlayerPrefsPrefix + "AchievementsProgressiveScore", AchievementsProgressiveScore);
    }



    /// <functionExplainedWith_AI>
    /// The `GetHighScore` function takes in a string `ScoreGroupStringID`, a `GameMode` value `gameMode`, and an optional integer parameter `LevelNumber`.
    /// It then iterates through a list called `HighScoreList` in `MyDataManager` to find an `ActualScore` object that matches the given parameters.
    /// If `gameMode` is equal to `GameMode.Adventure` or `GameMode.Normal`, it checks if `ScoreGroupStringID` and `LevelNumber` match the corresponding values in each `ActualScore` object.
    /// If `gameMode` is equal to `GameMode.Endless`, it checks if only `ScoreGroupStringID` matches.
    /// </functionExplainedWith_AI>
    public ActualScore GetHighScore(string ScoreGroupStringID, GameMode gameMode, int LevelNumber = -1)
    {
        // Adventure and Normal (level) entries are matched by group, mode and level. Endless entries are matched by
        // group and mode only, and LevelNumber is ignored. Any other mode returns null.
        if (gameMode == GameMode.Adventure || gameMode == GameMode.Normal)
        {
            foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
            {


                if (mActualScore.ScoreGroupStringID == ScoreGroupStringID &&
                    mActualScore.gameMode == gameMode &&
                    mActualScore.LevelNumber == LevelNumber)
                {
                    return mActualScore;
                }
            }

        }
        else if (gameMode == GameMode.Endless)
        {
            foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
            {
                if (mActualScore.ScoreGroupStringID == ScoreGroupStringID && mActualScore.gameMode == gameMode)
                {
                    return mActualScore;
                }
            }
        }

        return null;
    }
	
	
	
	/// <summary>
	/// Returns the entry with the highest LevelNumber for this group and mode. If none match, it
	/// returns a fresh ActualScore with LevelNumber -1 instead of null, so callers should test the
	/// level.
	/// </summary>
	public ActualScore GetLastLevelWithScoreInGameMode(string ScoreGroupStringID, GameMode gameMode)
    {
        ActualScore mActualScore = new ActualScore();
        mActualScore.LevelNumber = -1;


        foreach (ActualScore _mActualScore in MyDataManager.highScore.HighScoreList)
        {
            if (_mActualScore.ScoreGroupStringID == ScoreGroupStringID &&
                _mActualScore.gameMode == gameMode)
            {

                // The check is strict, so with duplicate level numbers the first one found is
                // kept.
                if (_mActualScore.LevelNumber > mActualScore.LevelNumber)
                {
                    mActualScore = _mActualScore;
                }

            }
        }


        return mActualScore;
    }

	
	
	
	public List<ActualScore> GetAllLevelsWithScoreInAGameMode(string ScoreGroupStringID, GameMode gameMode)
    {
        List<ActualScore> mActualScoreList = new List<ActualScore>();


        foreach (ActualScore _mActualScore in MyDataManager.highScore.HighScoreList)
        {
            if (_mActualScore.ScoreGroupStringID == ScoreGroupStringID && _mActualScore.gameMode == gameMode)
            {
                mActualScoreList.Add(_mActualScore);
            }
        }

        // Sorted by level so callers can index levels in order. For levels 3, 1, 2 the result is
        // 1, 2, 3.
        mActualScoreList = mActualScoreList.OrderBy(x => x.LevelNumber).ToList();
        return mActualScoreList;
    }



    #region TOTAL_SCORE	

    /// <summary>
    /// The total is recomputed only after InvalidateTotalScoreCache. Any write to HighScoreList
    /// made without that call leaves a stale total.
    /// </summary>
    bool isTotalScoreCacheValid = false;
    int TotalScore;
    void InvalidateTotalScoreCache()
    {
        isTotalScoreCacheValid = false;
        PlayerRankingSystemManager.current.Score_hasChanged();
    }


    /// <functionExplainedWith_AI>
    /// The `GetTotalScore` function calculates the total score by summing the individual scores of all high scores in the list and adding an achievement bonus. If the cached value is invalid, it recalculates the total score, otherwise it uses the cached value.
    /// </functionExplainedWith_AI>
    public int GetTotalScore()
    {
        int tempTotalScore;

        if (!isTotalScoreCacheValid)
        {
            tempTotalScore = 0;

            foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
            {
                tempTotalScore += mActualScore.score;
            }

            // Achievement points are counted in the global total, but not in per-world totals.
            tempTotalScore += AchievementsProgressiveScore;

            isTotalScoreCacheValid = true;
        }
        else {
            tempTotalScore = TotalScore;
        }


        TotalScore = tempTotalScore;



        return TotalScore;
    }



    /// <functionExplainedWith_AI>
    /// The `GetPlanetTotalScore` function calculates the total score for a given planet ID by iterating through a list of high scores and summing the scores of levels associated with that planet.
    /// </functionExplainedWith_AI>
    public int GetPlanetTotalScore(int PlanetID)
    {

        int score = 0;

        // Entries are matched by planet name, not by ID. PlanetID must be a valid index or
        // GetPlanetNameByID throws.
        string mPlanetName = mPlanetsList.current.GetPlanetNameByID(PlanetID);


        foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
        {


            if (mActualScore.PlanetName == mPlanetName)
            {
                score += mActualScore.score;
            }
        }

     



        return score;
    }


    #endregion TOTAL_SCORE




    /// <functionExplainedWith_AI>
    /// The function `IsHighScore` checks if the given `ActualScore` is a new high score and updates the current high score if necessary, sending information to the leaderboards.
    /// </functionExplainedWith_AI>
    public bool IsHighScore(ActualScore actualScore)
    {


        // Values above 100 are clamped first, because the comparisons below treat exactly 100 as a
        // completed level.
        if (actualScore.percentComplete > 100)
        {
            actualScore.percentComplete = 100;
        }

        bool isHighScore = false;

        ActualScore mCurrentHighScore = GetHighScore(actualScore.ScoreGroupStringID, actualScore.gameMode, actualScore.LevelNumber);





        // Priority order: any first result is kept. A partial run replaces a partial record with
        // equal or higher percent. A full run always beats a partial record. Between full runs,
        // only a higher score wins.
        if (mCurrentHighScore == null)
        {
            isHighScore = true;


            Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

            MyDataManager.current.AddHighScore(actualScore);

            InvalidateTotalScoreCache();


            SendHighScoreToLeaderboards(actualScore);
        }
        else
        {
            // A partial run that beats a partial record is saved locally but not sent to the
            // leaderboards. While the stored record is complete, a partial run never replaces it.
            if (actualScore.percentComplete < 100)

            {



                // Ties count as new records, so a later partial run with the same percent
                // overwrites the score.
                if (actualScore.percentComplete >= mCurrentHighScore.percentComplete)
                {

                    isHighScore = true;

                    Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.score + " PERCENT COMPLETE:" + actualScore.percentComplete);

                    UpdateHighScore(actualScore);
                    InvalidateTotalScoreCache();

                }
            }
            else if (mCurrentHighScore.percentComplete < 100)
            {
                {


                    isHighScore = true;

                    Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

                    UpdateHighScore(actualScore);
                    InvalidateTotalScoreCache();


                    SendHighScoreToLeaderboards(actualScore);
                }
            }

            else if (actualScore.score > mCurrentHighScore.score)
            {


                isHighScore = true;

                Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

                UpdateHighScore(actualScore);
                InvalidateTotalScoreCache();


                SendHighScoreToLeaderboards(actualScore);
            }
        }



        return isHighScore;
    }



    // FORZATURA MATZATA DI TOTALE PER SINCRONIZZARE A SCOPO DI TEST

    public void ForceUpdateHighScore(ActualScore NewScore)
    {

        UpdateHighScore(NewScore);

    }




    /// <functionExplainedWith_AI>
    /// The `UpdateHighScore` function replaces the entry of the high score list that matches the given `ActualScore` (same score group and game mode, and same level in Adventure and Normal mode) and saves the list.
    /// </functionExplainedWith_AI>
    void UpdateHighScore(ActualScore actualScore)
    {

        // Replaces only the first matching entry. If nothing matches, the list is left unchanged
        // and nothing is saved.
        for (int a = 0; a < MyDataManager.highScore.HighScoreList.Count; a++)
        {


            if (actualScore.gameMode == GameMode.Endless)
            {
                if (MyDataManager.highScore.HighScoreList[a].ScoreGroupStringID == actualScore.ScoreGroupStringID &&
                    MyDataManager.highScore.HighScoreList[a].gameMode == actualScore.gameMode)
                {

                    MyDataManager.highScore.HighScoreList[a] = actualScore;
                    MyDataManager.current.SaveHighscore();
                    break;
                }
            }
            else if (actualScore.gameMode == GameMode.Adventure || actualScore.gameMode == GameMode.Normal)
            {

                if (MyDataManager.highScore.HighScoreList[a].ScoreGroupStringID == actualScore.ScoreGroupStringID &&
                     MyDataManager.highScore.HighScoreList[a].gameMode == actualScore.gameMode &&
                     MyDataManager.highScore.HighScoreList[a].LevelNumber == actualScore.LevelNumber)
                {
                    MyDataManager.highScore.HighScoreList[a] = actualScore;
                    MyDataManager.current.SaveHighscore();
                    break;
                }

            }
        }
    }



    /// <functionExplainedWith_AI>
    /// The `SendHighScoreToLeaderboards` function calculates and sends the total score and score for a specific score group to the leaderboards.
    /// </functionExplainedWith_AI>
    void SendHighScoreToLeaderboards(ActualScore actualScore)
    {


        int groupScore = 0;
        int totalScore = 0;

        // The group sum covers every mode and level that shares this ScoreGroupStringID.
        foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
        {

            if (mActualScore.ScoreGroupStringID == actualScore.ScoreGroupStringID)
            {
                groupScore += mActualScore.score;
            }

        }



        // The cache must already have been invalidated by the caller, or the total sent will be
        // out of date.
        totalScore = GetTotalScore();



        CrossPlatformNativesManager.current.SendScoreToLeaderboard(GeometrySlalomLeaderboardsGlobalID.GeometrySlalomGlobalLead.ToString(), totalScore);


        DelayedPlanetLead = "Lead" + actualScore.ScoreGroupStringID;
        DelayedPlanetLeadScore = groupScore;
        // The world board is sent 1.3 seconds after the global one, so that the two calls do not
        // overlap.
        Invoke("DelayedPlanetScoreToLeaderboards", 1.3f);


        Debug.Log("ArcadeScoreManager__ SEND HIGHSCORE TO ONLINE LEADERBOARDS!!! aCTUALsCORE: ScoreGroupStringID:" + actualScore.ScoreGroupStringID + " GROUP SCORE:" + groupScore + " TOTAL SCORE:" + totalScore);

    }


    // Evitiamo conflitti con le operazioni asincrone leghe alle leaderboards
    void DelayedPlanetScoreToLeaderboards()
    {
        CrossPlatformNativesManager.current.SendScoreToLeaderboard(DelayedPlanetLead, DelayedPlanetLeadScore);
    }



    #endregion EXTRA SCORES AND HIGHSCORE SAVE AND UPDATE




    #region PLANETS LEVEL STATISTICS



    /// <functionExplainedWith_AI>
    /// The `GetLevelstats` function retrieves the stats for a specific planet and level from a list of stats. If no matching stats are found, it returns null.
    /// </functionExplainedWith_AI>
    public PlanetStatItem GetLevelstats(string PlanetName, int LevelID)
    {

        // Returns the first entry matching both planet name and level, or null.
        foreach (PlanetStatItem mPlanetStatItem in MyDataManager.planetsStatsList.StatsList)
        {
            if (mPlanetStatItem.PlanetName == PlanetName && mPlanetStatItem.LevelNumber == LevelID)
            {
                return mPlanetStatItem;
            }
        }

        Debug.Log("ArcadeScoreManager__GetLevelstats__ LEvelStats NOT PRESENT " + PlanetName+" level: "+ LevelID);
        return null;
    }



    /// <functionExplainedWith_AI>
    /// The function UpdateLevelStats updates the statistics of a specific level in a planet, including the number of deaths, stars collected, and total time played.
    /// </functionExplainedWith_AI>
    public void UpdateLevelStats(ActualScore actualScore)
    {

        for (int mIndex = 0; mIndex < MyDataManager.planetsStatsList.StatsList.Count; mIndex++)
        {

            if (MyDataManager.planetsStatsList.StatsList[mIndex].PlanetName == actualScore.PlanetName &&
                MyDataManager.planetsStatsList.StatsList[mIndex].LevelNumber == actualScore.LevelNumber)
            {

                // Any run under 100 percent counts as one death.
                if (actualScore.percentComplete < 100)
                {
                    MyDataManager.planetsStatsList.StatsList[mIndex].NumberOfDeaths++;
                }


                MyDataManager.planetsStatsList.StatsList[mIndex].StarsCollected += actualScore.gemsCollected;

                // TimeSpan is immutable, so Add returns a new value that must be assigned back.
                MyDataManager.planetsStatsList.StatsList[mIndex].TotalTimePlayed = MyDataManager.planetsStatsList.StatsList[mIndex].TotalTimePlayed.Add(actualScore.levelTime);



                MyDataManager.current.SavePlanetsStats();

                return;
            }

        }


        // Nel caso la statistica non esiste la si crea
        PlanetStatItem mPlanetStatItem = new PlanetStatItem();
        mPlanetStatItem.PlanetName = actualScore.PlanetName;
        mPlanetStatItem.LevelNumber = actualScore.LevelNumber;
        // Used when no entry exists yet: the first run's values start a new entry, which is then
        // saved.
        mPlanetStatItem.NumberOfDeaths = 0;
        if (actualScore.percentComplete < 100)
        {
            mPlanetStatItem.NumberOfDeaths++;
        }


        mPlanetStatItem.TotalTimePlayed = actualScore.levelTime;


        mPlanetStatItem.StarsCollected = actualScore.gemsCollected;

        MyDataManager.planetsStatsList.StatsList.Add(mPlanetStatItem);
        MyDataManager.current.SavePlanetsStats();

    }


    

    /// <functionExplainedWith_AI>
    /// The function returns the number of levels completed per planet, but the current implementation always returns 0.
    /// </functionExplainedWith_AI>
    public int GetLevelsCompletedPerPlanetName(string PlanetName)
    {


        return 0;


    }




    

    /// <functionExplainedWith_AI>
    /// The function calculates the completion percentage of a planet by summing up the percentage of each level completed and dividing it by the number of levels in the planet.
    /// </functionExplainedWith_AI>
    public float GetPlanetCompletitionPercentage(int PlanetID)
    {

        float score = 0;

        string mPlanetName = mPlanetsList.current.GetPlanetNameByID(PlanetID);

        int mNumberOfLevels= mPlanetsList.current.GetNumberOfLevelsXPlanetID(PlanetID);
        

        foreach (ActualScore mActualScore in MyDataManager.highScore.HighScoreList)
        {


            if (mActualScore.PlanetName == mPlanetName)
            {
                score += mActualScore.percentComplete;
            }
        }

       

        // Gives a fraction from 0 to 1, not a percent. For example, with 3 levels at 100, 50 and 0
        // the result is (150/100)/3 = 0.5. A planet with 0 levels divides by zero and gives NaN or
        // Infinity.
        return (score/100) / mNumberOfLevels;
    }


    #endregion PLANETS LEVEL STATISTICS



    #region GAME_SERVICES



    /// <functionExplainedWith_AI>
    /// The function `CheckGameServiceSyncWithLeaderboards` checks if game services are enabled and if the user is authenticated before retrieving the user's score from the leaderboard and starting a coroutine to check for score synchronization.
    /// </functionExplainedWith_AI>
    [SerializeField] private bool CheckSyncWithLeadearboards=false ;//Temporarily activate the check for Leadearboards sync
    public void CheckGameServiceSyncWithLeaderboards()
    {

        // Off by default, so the whole sync is skipped unless the Inspector flag is set.
        if (!CheckSyncWithLeadearboards)
        {
            return;
        }

        Debug.LogError("ATTENZIONE AGGIORNARE IL CODICE QUI!!!! PER IL SYNC DELLE LEADERBOARDS!!!!!");


        if (!m_AppController.current.AreGameServicesEnabled)
        {
            return;
        }

        if (!CrossPlatformNativesManager.current.isGameServiceAuthenticated())
        {
            return;
        }



        CrossPlatformNativesManager.current.GetLeaderboardScore(GeometrySlalomLeaderboardsGlobalID.GeometrySlalomGlobalLead.ToString());

        StartCoroutine(CheckForScoreSyncCycle());
        

    }






    /// <functionExplainedWith_AI>
    /// The `CheckForScoreSyncCycle` function is a coroutine that waits until the remote score is available, then compares the local total score with the remote score and updates the leaderboard if necessary.
    /// </functionExplainedWith_AI>
    long RemoteUserScore;
    IEnumerator CheckForScoreSyncCycle()
    {

        // Polls once per frame with no timeout. If the remote score never arrives, the coroutine
        // keeps running.
        while (!CrossPlatformNativesManager.current.isRemoteScoreAvailable)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("CheckForScoreSyncCycle REMOTE SCORE AVAILABLE");


       
       
        RemoteUserScore = CrossPlatformNativesManager.current.UserScoreGettedFromGameCenter;
       

        Debug.Log("CheckForScoreSyncCycle REMOTE SCORE AVAILABLE with value: " + RemoteUserScore);



        // -1 means the remote score could not be obtained, so nothing is compared.
        if (RemoteUserScore == -1)
        {
            yield break;
        }


        int LocalTotalScore = GetTotalScore();
       
       

        // Uploads only when the local total is higher, so the remote score is never lowered.
        if (RemoteUserScore < LocalTotalScore)
        {


            List<string> mPlanetsNamesList = mPlanetsList.current.GetPlanetsNamesList();

            for (int mIndex = 0; mIndex < mPlanetsNamesList.Count; mIndex++)
            {
                // The loop index is used as the planet ID, so it assumes that PlanetsList order
                // matches the planet IDs.
                CrossPlatformNativesManager.current.SendScoreToLeaderboard("Lead" + mPlanetsNamesList[mIndex], GetPlanetTotalScore(mIndex));
            }

           


           
            CrossPlatformNativesManager.current.SendScoreToLeaderboard(GeometrySlalomLeaderboardsGlobalID.GeometrySlalomGlobalLead.ToString(), LocalTotalScore);
        }




        Debug.Log("CheckForScoreSyncCycle GAME CENTER SCORES SYNCED!!!!!!!!!!!");
     


    }


    #endregion GAME_SERVICES







}
