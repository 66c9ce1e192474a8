using UnityEngine;

public class GameModeListItem
{
    /// <summary>
    /// Position in GameModesDataListManager's mode list, also used to fetch the mode asset.
    /// </summary>
    public int GameModeIndex; //the index of the referring to GameModesDataListManager
    public string GameModeName;
    public Color GameModeColor;
    public Sprite GameModeSplashImage;
    public float GameModeCompleted; //0 to 100 %
    public int GameModeTotalLevels; //total levels of this mode, read from the SO Asset
    public int GameModeCompletedLevels;
    public int GameModeStarsGained;
    public float EndlessBestScore;

    /// <summary>
    /// Zero-based level index.
    /// </summary>
    public int NextLevelToPlay;
    public float NextLevelToPlayPrecentCompleted; //if the last level is still not 100 will be the level to play, otherwise other logic
}
