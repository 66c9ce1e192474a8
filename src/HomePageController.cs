/*
 * Drives the home screen. It switches between the home panel and the game-modes list, reacts to
 * back events from the app controller, and prepares the game page state before asking the app
 * controller to change state. Which panel is open is kept in
 * m_AppController.current.isGameModeSelectWindowOpen, so coming back to the home page restores the
 * list if it was open. The play methods write fields of gamePageState, then call BTN_MainMenu with
 * the target state name as their last step.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Linq;

public class HomePageController : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; other scripts such as HomePageCanvasManager reach the controller
    /// through it, and the instance that awoke last is the one stored.
    /// </summary>
    public static HomePageController current;

    [SerializeField]
    HomePageCanvasManager mHomePageCanvasManager;

    [SerializeField]
    GameModesListCanvasManager mGameModesListCanvasManager;

    AppStatesManager mAppStatesManager;

    List<GameModeListItem> GameModesListItemsList;

    private void OnDisable()
    {
         // This unsubscribes the handler that OnEnable adds, so a disabled home page stops reacting
         // to back events.
         m_AppController.GoBackGeneralEvent -= GoBackEventBrocker;
    }

    private void OnEnable()
    {
        m_AppController.GoBackGeneralEvent += GoBackEventBrocker;
    }

    /// <summary>
    /// Only the game-mode list reacts to a back event. "HomeAvatarSelect" is matched but does
    /// nothing, and any other name is ignored.
    /// </summary>
    private void GoBackEventBrocker(string windowToClose)
    {
        switch (windowToClose)
        {
            case "HomeGameModeSelect":
                CloseGameModesListCanvas_BTN();
            break;

            case "HomeAvatarSelect":
            break;
        }
    }

    /// <summary>
    /// InitHomePage runs from Awake, so the right panel is chosen before the first frame.
    /// </summary>
    private void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();


        InitHomePage();
    }

    void InitHomePage()
    {
        // Both panels are hidden first, so exactly one of the two ends up shown.
        HideAllCanvases();
        if(m_AppController.current.isGameModeSelectWindowOpen)
        {
            SelectGameMode_BTN();
        }
        else
        {
            mHomePageCanvasManager.ShowCanvas();
        }
    }

    // -------- BTNS -------

    public void SelectAvatar_BTN()
    {
        AvatarSelectCanvasManager.current.ShowCanvas();
    }
    public void SelectGameMode_BTN()
    {
        // The flag is set before the panels switch, so the next InitHomePage reopens this list.
        m_AppController.current.isGameModeSelectWindowOpen = true;

        HideAllCanvases();
        mGameModesListCanvasManager.ShowCanvas();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void CloseGameModesListCanvas_BTN()
    {
        m_AppController.current.isGameModeSelectWindowOpen = false;

        HideAllCanvases();
        mHomePageCanvasManager.ShowCanvas();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

    }

    /// <summary>
    /// Sets only the mode index and Endless, leaving the level group and level number as they were.
    /// It goes to the level select state rather than straight into play.
    /// </summary>
    public void OpenGameModeHomePage(int gameModeIndex)
    {
        mAppStatesManager.gamePageState.GameModeIndex = gameModeIndex;
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Endless;

        m_AppController.current.BTN_MainMenu("LevelSelectPageState");
    }

    public void PlayArcadeModeByIndex(int index)
    {
        mAppStatesManager.gamePageState.GameModeIndex = index;
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Endless;

        mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;

        // Endless play from here always begins at level 0 in the Easy group.
        mAppStatesManager.gamePageState.ActualLevelNumber = 0;

        m_AppController.current.BTN_MainMenu("GamePageState");
    }

    public void PlayNextLevel(int gamemodeIndex, int LevelToPlay)
    {
        mAppStatesManager.gamePageState.GameModeIndex = gamemodeIndex;
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Normal;

        mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;

        mAppStatesManager.gamePageState.ActualLevelNumber = LevelToPlay;

        m_AppController.current.BTN_MainMenu("GamePageState");
    }

    public void BigPlay_BTN()
    {
        DecideWhatToPlay();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

    }

    public void ShowLeaderboards_BTN()
    {
        CrossPlatformNativesManager.current.ShowLeaderboardsUI(string.Empty);
    }


    void HideAllCanvases()
    {
        mGameModesListCanvasManager.HideCanvas();
        mHomePageCanvasManager.HideCanvas();
    }

    /// <summary>
    /// Picks the first game mode, in list order, whose completed count differs from its total, and
    /// plays its NextLevelToPlay in Normal mode. For example, with modes at 10/10 and 4/12 it picks
    /// index 1. Only when every mode is complete does it fall through to a random Endless run.
    /// </summary>
    void DecideWhatToPlay()
    {
        GameModesListItemsList = GameModesDataListManager.current.GetGameModesItemsList();

        for (int i = 0; i < GameModesListItemsList.Count; i++)
        {
            if (GameModesListItemsList[i].GameModeCompletedLevels != GameModesListItemsList[i].GameModeTotalLevels)
            {
                mAppStatesManager.gamePageState.GameModeIndex = i;
                mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Normal;
                mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;
                mAppStatesManager.gamePageState.ActualLevelNumber = GameModesListItemsList[i].NextLevelToPlay;

                Debug.Log("BIG PLAY BTN: PLAY NEX LEVEL TO PLAY:" + GameModesListItemsList[i].NextLevelToPlay);

                m_AppController.current.BTN_MainMenu("GamePageState");

                return;
            }
        }

        Debug.Log("BIG PLAY BTN GOING RANDOM ARCADE MODE: ALL LEVELS COMPLETED");

        // The integer Random.Range excludes its upper bound, so with 3 modes the index is 0, 1 or
        // 2.
        mAppStatesManager.gamePageState.GameModeIndex = UnityEngine.Random.Range(0,GameModesListItemsList.Count);
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Endless;
        mAppStatesManager.gamePageState.LevelsGroup = LevelsDifficultyGroup.Easy;
        mAppStatesManager.gamePageState.ActualLevelNumber = 0;


        //------As all levels are completed, open a random gamemode arcade mode:
        m_AppController.current.BTN_MainMenu("GamePageState");
      
    }
}
