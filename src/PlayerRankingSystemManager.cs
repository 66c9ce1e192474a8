/*
 * Maps a score to a player rank through a list of cumulative score bands and reacts when that rank
 * changes. One serialized flag picks the score: either the arcade total or an absolute resource.
 * Only the matching notification starts the change check. When the new rank differs from the one
 * stored in PlayerPrefs and is not 0, it is saved, avatars are unlocked, an optional reward notice
 * is queued and an analytics event is sent. Each evaluation also refreshes the points left to the
 * next rank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;






public class PlayerRankingSystemManager : MonoBehaviour {


    #region SINGLETON_PATTERN
    //Singleton Pattern
    public static PlayerRankingSystemManager current;




    void Awake()
    {


        current = this;

    }


    #endregion SINGLETON_PATTERN





    /// <summary>
    /// Picks the score source in GetScore and which notification method acts.
    /// </summary>
    [SerializeField] private bool UseResource_0_toEvaluateRank = false;
    [SerializeField] private bool NotifyNewContentsAvailable = false;


    int playerRank = 0;




    /// <summary>
    /// The reward is rank times this step: rank 3 with a step of 50 gives 150.
    /// </summary>
    [SerializeField] int GemPrizeStep;


    /// <summary>
    /// This is the width of each rank band. It must hold at least one entry, since evaluation reads
    /// the first one directly.
    /// </summary>
    [SerializeField] List<int> RankStepsList;




    int SavedPlayerRank = 0;


    [SerializeField] Texture2D RankIcon;

    /// <summary>
    /// Set as a side effect of EvaluatePlayerRank.
    /// </summary>
    int ScoreForNextRank;

    #region NOTIFICATIONS



    public void AbsoluteResource0_hasCanged()
    {
        if (UseResource_0_toEvaluateRank)
        {
            CheckPlayerRank();
        }
    }


    /// <summary>
    /// Called when the arcade total changes, and ignored while the resource drives the rank.
    /// </summary>
    public void Score_hasChanged()
    {
        if (!UseResource_0_toEvaluateRank)
        {
            CheckPlayerRank();
        }
    }


    #endregion NOTIFICATIONS

    public int GetPlayerRank()
    {

        playerRank = EvaluatePlayerRank();


        return playerRank;
    }


    #region CHECK_PLAYER_RANK

    // Verifica se il giocatore è passato di livello di rank


    void CheckPlayerRank()
    {

        GetPlayerRank();
        LoadData();


        // A change in either direction counts, but a rank of 0 is never saved or rewarded.
        if (playerRank != 0 && SavedPlayerRank != playerRank)
        {
            SavedPlayerRank = playerRank;

            SaveData();


            HyperAvatarManager.current.UnlockAvatarsBasedOnPlayerRank(playerRank);

            if (NotifyNewContentsAvailable)
            {
                ContentAvailableItem mContentAvailableItem = new ContentAvailableItem();
                mContentAvailableItem.type = ContentAvailableType.newUserRank;
                mContentAvailableItem.IDArray = new int[2];
                mContentAvailableItem.IDArray[0] = playerRank;

                mContentAvailableItem.IDArray[1] = playerRank * GemPrizeStep;// Premio da dare all'utente

                NewContentsAvailableGeneralManager.current.AddContentAvailable(mContentAvailableItem);




            }


            InternalAnalyticsManager.current.SendPlayerRankEvent(playerRank);
        }







    }

    #endregion CHECK_PLAYER_RANK



    #region EVALUATE_USER_RANK

    public int GetScoreForNextRank()
    {
        playerRank = EvaluatePlayerRank();
        return ScoreForNextRank;

    }







    /// <summary>
    /// Returns the width of the band for the rank from the last evaluation. Ranks past the end of
    /// the list use the last width.
    /// </summary>
    public int GetTotalCurrentRankScore()
    {

        if (playerRank < RankStepsList.Count)
        {
            return RankStepsList[playerRank];
        }
        else
        {
            return RankStepsList[RankStepsList.Count - 1];
        }

    }



    #region EVALUATE_PLAYER_RANK

    int GetScore()
    {

        if (UseResource_0_toEvaluateRank)
        {
            return MyDataManager.playerResources.GetAbsoluteResorce_0();
        }

        return ArcadeScoreManager.current.GetTotalScore();
    }




    int EvaluatePlayerRank()
    {

        int mScore = GetScore();

        #region CHECK LEVEL 0
        // With steps [100, 200, 300], a score of 100 or less is rank 0.
        if (mScore <= RankStepsList[0])
        {

            ScoreForNextRank = RankStepsList[0] - mScore;

            return 0;
        }
        #endregion CHECK LEVEL 0

        int rank = 0;
        int totalScore = 0;

        int mIndex = 0;

        bool RankFound = false;

        int ScoreStep = 0;
        int ScoreStepNexPlayerLevel = 0;



        #region CHECK FOR LEVELS GREATHER THAN 0
        int DeltaScore = 0;
        while (RankFound == false)
        {

            // Past the end of the list, ScoreStep and ScoreStepNexPlayerLevel keep their last
            // values, so the last width repeats for every higher rank.
            if (mIndex < RankStepsList.Count)
            {

                ScoreStep = RankStepsList[mIndex];
            }

            if (mIndex < RankStepsList.Count - 1)
            {

                ScoreStepNexPlayerLevel = RankStepsList[mIndex + 1];
            }




            totalScore = totalScore + ScoreStep;

            // The bands are cumulative. With [100, 200, 300], scores 101 to 300 are rank 1, 301 to
            // 600 rank 2, 601 to 900 rank 3 and 901 to 1200 rank 4. A score of 250 gives rank 1
            // with 50 left.
            if (mScore > totalScore && mScore <= totalScore + ScoreStepNexPlayerLevel)
            {
              

                DeltaScore =  totalScore + ScoreStepNexPlayerLevel - mScore;

             

                // A score on the top edge of its band would leave 0, so one more step is added: a
                // score of 300 gives rank 1 with 100 + 200 + 200 - 300 = 200 left.
                if (DeltaScore == 0)
                {


                    int LastScoreStep;

                    if (mIndex < RankStepsList.Count - 1)
                    {
                        LastScoreStep = RankStepsList[mIndex + 1];
                    }
                    else
                    {
                        LastScoreStep = RankStepsList[RankStepsList.Count - 1];

                    }



                    DeltaScore = totalScore + ScoreStepNexPlayerLevel+ LastScoreStep - mScore;


                }



                ScoreForNextRank = DeltaScore;




                RankFound = true;

                rank = mIndex + 1;

                return rank;
            }

            rank = mIndex + 1;

            mIndex++;

        }
        #endregion CHECK FOR LEVELS GREATHER THAN 0

        return rank;


    }
    #endregion EVALUATE_PLAYER_RANK

    #endregion EVALUATE_USER_RANK


    #region READ - WRITE DATA

    void LoadData()
    {

        SavedPlayerRank = PlayerPrefs.GetInt("PlayerRankingSystemManager_SavedPlayerRank", SavedPlayerRank);


    }

    void SaveData()
    {

        PlayerPrefs.SetInt("PlayerRankingSystemManager_SavedPlayerRank", SavedPlayerRank);


    }
    #endregion READ - WRITE DATA



    #region UI_METHODS

    public Texture GetUserRankIcon()
    {


        return RankIcon;
    }
    #endregion UI_METHODS
}
