using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns every app state and the current one. Each transition goes through the current state's
/// To... method, so the new-content diversion of the states applies everywhere. Lives on the app
/// root beside m_AppController.
/// </summary>
public class AppStatesManager : MonoBehaviour
{
    public SplashScreenPageState splashScreenPageState;
    public MainPageState mainPageState;
    public GamePageState gamePageState;
    public LevelSelectPageState levelSelectPageState;
    public ShopPageState shopPageState;
    public LeaderboardsPageState leaderboardsPageState;
    public NewContentAvailableState newContentAvailableState;
    public LanguageSelectState languageSelectState;
    public AchievementsPageState achievementsPageState;
    public AppSettingsState appSettingsState;
    public TutorialSceneState tutorialSceneState;

    public IAppStates currentState;

    /// <summary>
    /// While true (scene loading, purchases, revive offer) GoToBackState does nothing.
    /// </summary>
    public bool cannotGoToBackState;

    /// <summary>
    /// The states the player came through, oldest first; back returns to the last one. Entering a
    /// state already in the list cuts the list back to before it, so loops do not pile up.
    /// </summary>
    private readonly List<IAppStates> statesHistory = new List<IAppStates>();

    void Awake()
    {
        // Tutti gli stati vanno creati prima che altri script li leggano.
        splashScreenPageState = new SplashScreenPageState(this);
        mainPageState = new MainPageState(this);
        gamePageState = new GamePageState(this);
        levelSelectPageState = new LevelSelectPageState(this);
        shopPageState = new ShopPageState(this);
        leaderboardsPageState = new LeaderboardsPageState(this);
        newContentAvailableState = new NewContentAvailableState(this);
        languageSelectState = new LanguageSelectState(this);
        achievementsPageState = new AchievementsPageState(this);
        appSettingsState = new AppSettingsState(this);
        tutorialSceneState = new TutorialSceneState(this);

        // The app starts on the splash screen; its StartState runs only if it is entered again.
        currentState = splashScreenPageState;
    }

    void Update()
    {
        if (currentState != null) currentState.UpdateState();
    }

    public void LoadScene(string sceneName)
    {
        m_AppController.current.LoadScene(sceneName);
    }

    /// <summary>
    /// Runs right after LoadScene has started the load, so StartState runs before the new scene exists.
    /// </summary>
    public void SetCurrentState(IAppStates state)
    {
        int index = statesHistory.IndexOf(state);
        if (index >= 0)
        {
            statesHistory.RemoveRange(index, statesHistory.Count - index);
        }
        else if (currentState != null && currentState != state && CanGoBackTo(currentState))
        {
            statesHistory.Add(currentState);
        }

        // Leaving the language picker, with or without a pick, ends its return to the settings.
        if (currentState == languageSelectState && state != languageSelectState) languageSelectState.ReturnToAppSettingsPage = false;
        currentState = state;
        Debug.Log("AppStatesManager SetCurrentState: " + state.GetType());
        state.StartState();
    }

    // Lo splash e la schermata dei nuovi contenuti sono di passaggio: il back non ci torna.
    private bool CanGoBackTo(IAppStates state)
    {
        return state != splashScreenPageState && state != newContentAvailableState;
    }

    public void SetBottomMenuVisibility(bool visible)
    {
        m_AppController.current.SetBottomMenuVisibility(visible);
    }

    /// <summary>
    /// Switches to targetState through the current state's transition (the splash state's before
    /// the first switch). A null target falls back to the main page.
    /// </summary>
    public void goToState(IAppStates targetState)
    {
        IAppStates fromState = currentState != null ? currentState : splashScreenPageState;

        if (targetState == null)
        {
            Debug.LogWarning("AppStatesManager goToState: no target state, going to the main page");
            targetState = mainPageState;
        }

        if (targetState == splashScreenPageState) fromState.ToSplashScreenState();
        else if (targetState == mainPageState) fromState.ToMainPage();
        else if (targetState == gamePageState) fromState.ToGamePage();
        else if (targetState == levelSelectPageState) fromState.ToLevelSelectPage();
        else if (targetState == shopPageState) fromState.ToShopPage();
        else if (targetState == leaderboardsPageState) fromState.ToLeaderboardsPage();
        else if (targetState == newContentAvailableState) fromState.ToNewContentAvailableState();
        else if (targetState == languageSelectState) fromState.ToLanguageSelectState();
        else if (targetState == achievementsPageState) fromState.ToAchievementsState();
        else if (targetState == appSettingsState) fromState.ToAppSettingsPage();
        else if (targetState == tutorialSceneState) fromState.ToTutorialPage();
        else Debug.LogWarning("AppStatesManager goToState: unknown state " + targetState.GetType());
    }

    /// <summary>
    /// Back: closes the topmost open window first; with none open, returns to the previous state.
    /// </summary>
    public void GoToBackState()
    {
        if (cannotGoToBackState)
        {
            Debug.Log("AppStatesManager GoToBackState: back is locked");
            return;
        }

        m_AppController appController = m_AppController.current;

        if (appController.isMessageWindowOpen)
        {
            appController.CloseMessageWindow();
        }
        else if (PrizeSpinnerGeneralManager.current != null && (PrizeSpinnerGeneralManager.current.isOpen || PrizeSpinnerGeneralManager.current.isSecondChanceWindowOpen))
        {
            PrizeSpinnerGeneralManager.current.GoBack();
        }
        else if (GeneralMenuManager.current != null && GeneralMenuManager.current.isOpen)
        {
            GeneralMenuManager.current.GoBack();
        }
        else if (AvatarSelectCanvasManager.current != null && AvatarSelectCanvasManager.current.isOpen)
        {
            AvatarSelectCanvasManager.current.GoBack();
        }
        else if (HyperLevelSelectCanvasManager.current != null && HyperLevelSelectCanvasManager.current.isOpen)
        {
            HyperLevelSelectCanvasManager.current.GoBack();
        }
        else if (HyperChallengeHomeCanvasManager.current != null && HyperChallengeHomeCanvasManager.current.isOpen)
        {
            HyperChallengeHomeCanvasManager.current.GoBack();
        }
        else if (appController.isGameModeSelectWindowOpen)
        {
            appController.FireGoBackGeneralEvent("HomeGameModeSelect");
        }
        else if (statesHistory.Count > 0)
        {
            IAppStates previousState = statesHistory[statesHistory.Count - 1];
            Debug.Log("AppStatesManager GoToBackState: back to " + previousState.GetType());
            goToState(previousState);
        }
        else
        {
            Debug.Log("AppStatesManager GoToBackState: no previous state");
        }
    }
}
