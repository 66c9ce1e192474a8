using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding the ordered list of game mode assets; list position is the game mode index
/// used elsewhere.
/// </summary>
public class GameModesDataListManager : MonoBehaviour
{
    public static GameModesDataListManager current;

    [SerializeField]
    private List<GameModeContainer_SO> GameModesSOList;

    private List<GameModeListItem> GameModesListItemsList;

    private void Awake()
    {
        current = this;
    }

    public GameModeContainer_SO GetGameModeSO(int index)
    {
        return GameModesSOList[index];
    }

    public string GetGameModeNameByStringID(string GameModeStringID)
    {
        foreach(GameModeContainer_SO GameModeSO in GameModesSOList)
        {
            if (GameModeSO.GameModeFIXEDStringID == GameModeStringID)
            {
                return GameModeSO.GameModeName;
            }
        }

        Debug.LogError("GetGameModeNameByStringID GameModeStringID:"+ GameModeStringID+" NOT FOUND!!!");

        // Callers get an empty name when the ID is unknown.
        return string.Empty;
    }

    public int GetGameModeIndexByStringID(string StringID)
    {

        for (int i = 0; i < GameModesSOList.Count; i++)
        {
            if (GameModesSOList[i].GameModeFIXEDStringID == StringID)
            {
                return i;
            }
        }

        Debug.LogError("GetGameModeIndexByStringID NOT FOUND ERROR! StringID:" + StringID);

        // An unknown ID falls back to the first mode rather than failing.
        return 0;

    }

    public List<GameModeListItem> GetGameModesItemsList()
    {
        // Builds a new list on every call, replacing the one kept in the field.
        GameModesListItemsList = new List<GameModeListItem>();

        for (int i = 0; i < GameModesSOList.Count; i++)
        {
            GameModeListItem GameModeItem = new GameModeListItem();
            GameModeItem.GameModeIndex = i;
            GameModeItem.GameModeName = GameModesSOList[i].GameModeName;  //pulled from the SO (players could edit the names in the SOs)
            GameModeItem.GameModeColor = GameModesSOList[i].GameModeListingColor;
            GameModeItem.GameModeSplashImage = GameModesSOList[i].GameModeSplashThumb;
            // Total levels is taken from the easy list only, so the medium and hard lists are
            // assumed to match it.
            GameModeItem.GameModeTotalLevels = GameModesSOList[i].Levels_EASY_LevelsList.Count;
            GameModeItem.GameModeCompleted = 0; //this is the percentage value 0-100

            //CALCULATE HERE TOTAL STARS
            GameModeItem.GameModeStarsGained = 0;


            List<ActualScore> ActualScoreList = ArcadeScoreManager.current.GetAllLevelsWithScoreInAGameMode(GameModesSOList[i].GameModeFIXEDStringID, GameMode.Normal);

            foreach (ActualScore scores in ActualScoreList)
            {
                GameModeItem.GameModeStarsGained += scores.levelStars;
            }

            // -1 is passed as the level for endless high scores; a missing score shows as 0.
            ActualScore EndlessHighscore = ArcadeScoreManager.current.GetHighScore(GameModesSOList[i].GameModeFIXEDStringID, GameMode.Endless, -1);

            if (EndlessHighscore!=null)
            {
                GameModeItem.EndlessBestScore = EndlessHighscore.score;
            }
            else
            {
                GameModeItem.EndlessBestScore = 0;
            }

            //ActualScoreList.Count * 100 = 100% of perfect game here
            if (ActualScoreList.Count == 0)
            {
                //if none of this gamemode levels are playes, set zero
                GameModeItem.GameModeCompletedLevels = 0;
                GameModeItem.NextLevelToPlay = 0;
                GameModeItem.NextLevelToPlayPrecentCompleted = 0;
            }
            else if (ActualScoreList.Count >= GameModeItem.GameModeTotalLevels)
            {
                // the player completed more levels than tracked, set the last listed

                if (ActualScoreList[ActualScoreList.Count - 1].percentComplete == 100)
                {
                    //last level completed
                    GameModeItem.GameModeCompletedLevels = ActualScoreList.Count;
                }
                else
                {
                    //level not complete set -1
                    GameModeItem.GameModeCompletedLevels = ActualScoreList.Count - 1;
                }
                //lengts is 10: 0 to 9
                GameModeItem.NextLevelToPlay = ActualScoreList.Count - 1;
                GameModeItem.NextLevelToPlayPrecentCompleted = ActualScoreList[ActualScoreList.Count - 1].percentComplete;
            }
            else
            {
                //still incomplete gameMode
                if (ActualScoreList[ActualScoreList.Count-1].percentComplete==100)
                {
                    //the player completed the last level played, set as next Level to play the successive level as last in the list +1
                    GameModeItem.NextLevelToPlay = ActualScoreList.Count;
                    GameModeItem.GameModeCompletedLevels = ActualScoreList.Count;

                    GameModeItem.NextLevelToPlayPrecentCompleted = 0;

                }
                else
                {

                    //GameModeCompletedLevels is the lenght of the list...we take the next one, stil not complete
                    //lengts is 10: 0 to 9
                    GameModeItem.NextLevelToPlay = ActualScoreList.Count-1;
                    GameModeItem.GameModeCompletedLevels = ActualScoreList.Count - 1; //cosi se ne hai completati 3 e ti mancano 4,5,6,7 visualizza 3/10
                    GameModeItem.NextLevelToPlayPrecentCompleted = ActualScoreList[ActualScoreList.Count-1].percentComplete;
                }
            }
           

            GameModesListItemsList.Add(GameModeItem);
        }


        return GameModesListItemsList;
    }

    public void UnlockLevel(int Level, LevelsDifficultyGroup DifficultyGroup, int GameModeIndex)
    {

    }

    public bool IsLevelUnlocked(int Level, LevelsDifficultyGroup DifficultyGroup, int GameModeIndex)
    {
        return false;
    }


}
