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
        GoTo(appStatesManager.splashScreenPageState);
    }

    public void ToMainPage()
    {
        // Main, game, level select e achievements passano prima dalla schermata dei nuovi contenuti.
        GoToOrNewContent(appStatesManager.mainPageState);
    }

    public void ToGamePage()
    {
        GoToOrNewContent(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
        GoToOrNewContent(appStatesManager.levelSelectPageState);
    }

    public void ToShopPage()
    {
        // Shop, leaderboards, lingua, impostazioni e tutorial si aprono direttamente.
        GoTo(appStatesManager.shopPageState);
    }

    public void ToLeaderboardsPage()
    {
        GoTo(appStatesManager.leaderboardsPageState);
    }

    public void ToNewContentAvailableState()
    {
        GoTo(appStatesManager.newContentAvailableState);
    }

    public virtual void ToLanguageSelectState()
    {
        GoTo(appStatesManager.languageSelectState);
    }

    public void ToAchievementsState()
    {
        GoToOrNewContent(appStatesManager.achievementsPageState);
    }

    public void ToAppSettingsPage()
    {
        GoTo(appStatesManager.appSettingsState);
    }

    public void ToTutorialPage()
    {
        GoTo(appStatesManager.tutorialSceneState);
    }

    void GoTo(IAppStates state)
    {
        appStatesManager.LoadScene(state.SceneToLoadName);
        appStatesManager.SetCurrentState(state);
    }

    void GoToOrNewContent(IAppStates state)
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = state;
            ToNewContentAvailableState();
        }
        else
        {
            GoTo(state);
        }
    }

    ///<summary>
    ///Runs the commands of this state's scene (message window buttons, scene buttons); unknown commands are ignored.
    ///</summary>
    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType() + " Requested Command: " + Command);
    }
}
