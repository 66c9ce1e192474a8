using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level-select screen state. It keeps the chosen planet and the last selected level for other
/// states to read.
/// </summary>
public class LevelSelectPageState : IAppStates
{
    private readonly AppStatesManager appStatesManager;

    /// <summary>
    /// -1 means no planet or level has been chosen yet.
    /// </summary>
    public int planetIndex = -1;
    public int LastSelectedLevelNumber = -1;

    /// <summary>
    /// This field is never assigned in this class. LoadPlanetAssetBundle here only logs.
    /// </summary>
    public AssetBundle PlanetLevelsAssetBundle;

    public LevelSelectPageState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "GeometrySlalomGameModeHome";
        appStatesManager = AppStatesManager;
    }



    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState()
    {
        // Entering level select runs the planet bundle step before starting the music.
        appStatesManager.SetBottomMenuVisibility(false);
        LoadPlanetAssetBundle();
        mSoundsManager.current.PlayMusic();

    }

    /// <summary>
    /// This method only logs a warning, and only in non-release builds. It leaves planetIndex and
    /// LastSelectedLevelNumber untouched.
    /// </summary>
    public void CheckAndSetLatestPlanetAndLevel()
    {
        if (!m_AppController.current.isReleaseVersion) Debug.LogWarning("CheckAndSetLatestPlanetAndLevel è stato disabilitato qui in GEOMETRY SLALOM");
    }

    #region Asset Bundle Methods

    /// <summary>
    /// Other states call this before opening the game page. Here it only runs the check above and
    /// logs, so it is cheap to call repeatedly.
    /// </summary>
    public void LoadPlanetAssetBundle()
    {
        CheckAndSetLatestPlanetAndLevel();
        //Non serve in questo gioco
        if (!m_AppController.current.isReleaseVersion) Debug.LogWarning("il caricamento dell'asset bundle è stato disabilitato qui in GEOMETRY SLALOM");
    }
    #endregion


    //Typically this is an on update method --->public void UpdateState(){}

    public void UpdateState()
    {
    }

    //here we define state switch method methods.
    //These method are confirmed by the local manager and can be called elsewhere to switch to another state.

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
    }

    public void ToMainPage()
    {
        // When new content is pending, the player sees the new-content screen first, and it
        // resumes to the stored state.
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
        // Re-entering level select still passes through the new-content screen when content is
        // pending.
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
        // The shop and the following routes open directly, without the new-content check.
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

    public void ToLanguageSelectState()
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
    ///this function is confirmed by the local manager and can be called by buttons to exec specific instructions of each AppState and its related scene.
    ///the function is given to AppStates by the AppsettingsManger like all the function above.
    ///so they must be called here and no inside the AppsettingManger.
    ///Ok this sistem is the best approach to prevent references to the object apperar even if you load the scene after the appstatemanager.
    ///</summary>
    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType() + " Requested Command: " + Command);

        // Unmatched commands are ignored. Continue increments and saves the level, then returns to
        // the main page.
        switch (Command)
        {
            case "CongratsMSG_BTN_CONTINUA":
                MyDataManager.playerData.ActualUserLevel++;
                MyDataManager.current.SavePlayerData();
                ToMainPage();
                break;
            case "CongratsMSG_BTN_SHARE_FB":
                ToMainPage();
                break;
        }
    }
}
