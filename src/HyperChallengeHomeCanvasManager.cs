/*
 * Runs the challenge home screen, which shows the current challenge or an all-completed panel and,
 * on Go, sends the player into a game that matches the challenge. OpenCanvas must run before the
 * Go button, because it caches the challenge from HyperChallengeSystemGeneralManager that
 * DecideWhereToGo reads. DecideWhereToGo picks the game mode, level and difficulty group by
 * writing fields on the shared AppStatesManager.gamePageState. It then asks m_AppController to
 * switch to the game page and hides this canvas shortly after.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HyperChallengeHomeCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake; the last instance to wake wins.
    /// </summary>
    public static HyperChallengeHomeCanvasManager current;
    /// <summary>
    /// Taken from the m_AppController singleton's GameObject, so that controller must already exist
    /// when this Awake runs.
    /// </summary>
    AppStatesManager mAppStatesManager;
    [SerializeField] Canvas HomeCanvas;
    [SerializeField] Transform ScrollingContentTransform;
    [SerializeField] Button Go_BTN;
    [SerializeField] GameObject ChallengePanel;
    [SerializeField] GameObject ChallengesCompletedPanel;
    public bool isOpen;
    /// <summary>
    /// Cached by OpenCanvas; null means no challenge is left, and the Go button is hidden in that
    /// case.
    /// </summary>
    HyperChallengeScriptableObject CurrentChallenge;



    void Awake()
    {
        current = this;    
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        // Starts hidden so the canvas only appears through OpenCanvas.
        HideCanvas();
    }

    public void OpenCanvas()
    {
        CurrentChallenge = HyperChallengeSystemGeneralManager.current.GetCurrentChallengeSO();
        // Opening the screen counts as having seen the new challenge, so the notification flag is
        // cleared.
        HyperChallengeSystemGeneralManager.current.DisableNotificationOfNewChallenge();
        // With no challenge left, the Go button is hidden so DecideWhereToGo, which dereferences
        // CurrentChallenge, cannot be reached from it.
        if (CurrentChallenge == null)
        {
            Go_BTN.gameObject.SetActive(false);
            ChallengePanel.SetActive(false);
            ChallengesCompletedPanel.SetActive(true);
        }
        else
        {
            Go_BTN.gameObject.SetActive(true);
            ChallengePanel.SetActive(true);
            ChallengesCompletedPanel.SetActive(false);
        }


        HomeCanvas.gameObject.SetActive(true);
        isOpen = true;
    }

    public void CloseCanvas()
    {
        HideCanvas();
    }

    public void HideCanvas()
    {
        isOpen = false;
        HomeCanvas.gameObject.SetActive(false);
    }

    public void GoToChallenge_BTN()
    {
        DecideWhereToGo();
    }


    public void Close_BTN()
    {
        CloseCanvas();
    }

    public void GoBack()
    {
        HideCanvas();
    }

    void DecideWhereToGo()
    {

        bool mustPlayNormalMode = false;
        bool PlayRandomGameMode = false;
        int GameModeIndex = 0;

        // Challenges counting LevelsCompleted or Stars need the level-based Normal mode; every
        // other parameter is played in Endless mode.
        switch (CurrentChallenge.ParameterToTrack)
        {
            case HyperChallengeTrackedParameter.LevelsCompleted:
            case HyperChallengeTrackedParameter.Stars:

                mustPlayNormalMode = true;

                break;
            default:

                mustPlayNormalMode = false;

                break;
        }

        // A blank or whitespace-only mode ID means any game mode, which is resolved to a random
        // one below.
        if (CurrentChallenge.GameModeStringID.Trim() == string.Empty)
        {
            PlayRandomGameMode = true;
        }
        else
        {
            PlayRandomGameMode = false;
            GameModeIndex = GameModesDataListManager.current.GetGameModeIndexByStringID(CurrentChallenge.GameModeStringID.Trim());
        }

        List<GameModeListItem> GameModesItemsList = GameModesDataListManager.current.GetGameModesItemsList();

        if (mustPlayNormalMode)
        {

            if (PlayRandomGameMode)
            {
                // The int overload of Random.Range excludes the upper bound, so with 4 modes the
                // index is 0 to 3. The local is also updated so the level lookup below uses the
                // same mode.
                GameModeIndex = Random.Range(0, GameModesItemsList.Count);
                mAppStatesManager.gamePageState.GameModeIndex = GameModeIndex;
            }
            else
            {
                mAppStatesManager.gamePageState.GameModeIndex = GameModeIndex;
            }

            // When every level of the mode is done there is no next level, so a random one is
            // replayed. For example, with 20 total levels this picks 0 to 19.
            if(GameModesItemsList[GameModeIndex].GameModeCompletedLevels == GameModesItemsList[GameModeIndex].GameModeTotalLevels)
            {
                mAppStatesManager.gamePageState.ActualLevelNumber = Random.Range(0, GameModesItemsList[GameModeIndex].GameModeTotalLevels);
            }
            else
            {
                mAppStatesManager.gamePageState.ActualLevelNumber = GameModesItemsList[GameModeIndex].NextLevelToPlay;
            }

            if (!m_AppController.current.isReleaseVersion)
            {
                Debug.LogWarning("DecideWhereToGo mustPlayNormalMode GameModeIndex:"+ GameModeIndex.ToString()+ " ActualLevelNumber:" + mAppStatesManager.gamePageState.ActualLevelNumber);
            }
           

            mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Normal;
            mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;
        }
        else
        {

            if (PlayRandomGameMode)
            {
                mAppStatesManager.gamePageState.GameModeIndex = Random.Range(0, GameModesItemsList.Count);
            }
            else
            {
                mAppStatesManager.gamePageState.GameModeIndex = GameModeIndex;
            }

            mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Endless;
            mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;
            // Endless mode always starts at level 0.
            mAppStatesManager.gamePageState.ActualLevelNumber = 0;
        }


        m_AppController.current.BTN_MainMenu("GamePageState");
        // The hide is delayed 0.7 s and called by name, so the string must match the HideCanvas
        // method name.
        Invoke("HideCanvas", 0.7f);
    }
}
