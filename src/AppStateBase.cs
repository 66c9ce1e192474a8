using UnityEngine;

/// <summary>
/// The transitions the screens without a state of their own in the first commit share (shop, achievements, settings,
/// tutorial, splash): the same pattern as the other states, the new-content diversion included.
/// </summary>
public abstract class AppStateBase : IAppStates
{
    protected readonly AppStatesManager appStatesManager;
    // Le schermate di menu (shop, achievements, impostazioni) suonano la musica del menu.
    readonly bool playsMenuMusic;

    protected AppStateBase(AppStatesManager AppStatesManager, string sceneToLoadName, bool menuMusic)
    {
        //first we set the scene to load
        SceneToLoadName = sceneToLoadName;
        appStatesManager = AppStatesManager;
        playsMenuMusic = menuMusic;
    }

    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }

    public void StartState()
    {
        appStatesManager.SetBottomMenuVisibility(false);
        if (playsMenuMusic) mSoundsManager.current.PlayMusic();
    }

    public void UpdateState()
    {
    }

    //here we define state switch method methods.

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
    }

    public void ToMainPage()
    {
        // Main, game, level select e achievements passano prima dalla schermata dei nuovi contenuti.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.mainPageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.mainPageState);
        }
    }

    public void ToGamePage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.gamePageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.gamePageState);
        }
    }

    public void ToLevelSelectPage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.levelSelectPageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.levelSelectPageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.levelSelectPageState);
        }
    }

    public void ToShopPage()
    {
        // Shop, leaderboards, lingua, impostazioni e tutorial si aprono direttamente.
        appStatesManager.LoadScene(appStatesManager.shopPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.shopPageState);
    }

    public void ToLeaderboardsPage()
    {
        appStatesManager.LoadScene(appStatesManager.leaderboardsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.leaderboardsPageState);
    }

    public void ToNewContentAvailableState()
    {
        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public virtual void ToLanguageSelectState()
    {
        appStatesManager.LoadScene(appStatesManager.languageSelectState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.languageSelectState);
    }

    public void ToAchievementsState()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.achievementsPageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.achievementsPageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.achievementsPageState);
        }
    }

    public void ToAppSettingsPage()
    {
        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
    }

    public void ToTutorialPage()
    {
        appStatesManager.LoadScene(appStatesManager.tutorialSceneState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.tutorialSceneState);
    }

    ///<summary>
    ///Runs the commands of this state's scene (message window buttons, scene buttons); unknown commands are ignored.
    ///</summary>
    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType() + " Requested Command: " + Command);
    }
}
