using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game screen state. Besides scene switching, it carries the selected level, mode and checkpoint
/// data that the game scene reads after loading.
/// </summary>
public class GamePageState : IAppStates
{
    /// <summary>
    /// -1 means no planet has been chosen yet. The same sentinel is used for the avatar, the level
    /// number and the checkpoint index.
    /// </summary>
    public int SelectedGamePlanetIndex = -1;
    public int SelectedAvatarIndex = -1;
    public int GameModeIndex;

    public int ActualLevelNumber = -1;
    public GameMode CurrentGameMode;
    public LevelsDifficultyGroup LevelsGroup;
    public int PseudoSeedOffset;

    /// <summary>
    /// StartState resets this to false on every entry, so a checkpoint restart has to be re-enabled
    /// after the state starts.
    /// </summary>
    public bool CanStartFromCheckpoint;
    public int LastCheckPointIndex = -1;
    public float CheckPointRespawnY;
    public System.TimeSpan CheckPointTime;
    public int gemsAtCheckpoint;

    /// <summary>
    /// When true, the game should use the stored checkpoint speed values below instead of the
    /// level's own values.
    /// </summary>
    public bool useCheckPointLevelSpeedMultiplier;
    public float CheckPointRingSpeed;
    public float CheckPointLevelSpeedMultiplier;
    public float CheckPointLevelDistanceDone;

    private readonly AppStatesManager appStatesManager;

    public GamePageState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "GeometrySlalomGame";
        appStatesManager = AppStatesManager;
    }



    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState()
    {
        // The game scene runs without the bottom menu and with the menu music stopped. Here the
        // music is stopped, while the other screens start it.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.StopMusic();
        CanStartFromCheckpoint = false;
        // This diagnostic log only appears in non-release builds, so release output stays quiet.
        if (!m_AppController.current.isReleaseVersion) Debug.LogWarning("GamePageState StartState GameModeIndex:" + GameModeIndex + " ActualLevelNumber:" + ActualLevelNumber + " CurrentGameMode:" + CurrentGameMode + " LevelsGroup:" + LevelsGroup);
    }

    //Typically this is an on update method --->public void UpdateState(){}

    public void UpdateState()
    {
    }

    //here we define state switch method methods.
    //These method are confirmed by the local manager and can be called elsewhere to switch to another state.

    public void ToSplashScreenState()
    {
        // Every transition loads the scene first and then sets the state, so the new state's
        // StartState runs with its scene already requested.
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    /// <summary>
    /// If new content is pending, the new-content screen is shown first. StateToGo records where to
    /// continue afterwards.
    /// </summary>
    public void ToMainPage()
    {
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            // StateToGo must be set before switching, because the new-content screen reads it to
            // know the final destination.
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.mainPageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.mainPageState);
            AdvertisingManager.current.HideADmobBanner();
        }
    }

    public void ToGamePage()
    {
        // Re-entering the game page can also pass through the new-content screen first.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            NewContentsAvailableGeneralManager.current.StateToGo = appStatesManager.gamePageState;
            ToNewContentAvailableState();
        }
        else
        {
            appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
            appStatesManager.SetCurrentState(appStatesManager.gamePageState);
            AdvertisingManager.current.HideADmobBanner();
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
            AdvertisingManager.current.HideADmobBanner();
        }
    }

    public void ToShopPage()
    {
        // The shop, leaderboards, language, settings and tutorial screens skip the new-content
        // check and open directly.
        appStatesManager.LoadScene(appStatesManager.shopPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.shopPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToLeaderboardsPage()
    {
        appStatesManager.LoadScene(appStatesManager.leaderboardsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.leaderboardsPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToNewContentAvailableState()
    {
        // The banner is not hidden here, unlike the other transitions in this class.
        // NewContentAvailableState.StartState hides it on entry.
        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public void ToLanguageSelectState()
    {
        appStatesManager.LoadScene(appStatesManager.languageSelectState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.languageSelectState);
        AdvertisingManager.current.HideADmobBanner();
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
            AdvertisingManager.current.HideADmobBanner();
        }
    }

    public void ToAppSettingsPage()
    {
        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToTutorialPage()
    {
        appStatesManager.LoadScene(appStatesManager.tutorialSceneState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.tutorialSceneState);
        AdvertisingManager.current.HideADmobBanner();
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

        // Commands that match no case are ignored. BTN_OK and BTN_RETRY are accepted but do
        // nothing in this state.
        switch (Command)
        {
            case "CongratsMSG_BTN_CONTINUA":
                // Continue advances the player's level and saves it before leaving, so the
                // progress persists even if the app closes on the next screen.
                MyDataManager.playerData.ActualUserLevel++;
                MyDataManager.current.SavePlayerData();
                ToMainPage();
                break;
            case "CongratsMSG_BTN_SHARE_FB":
                // The share button only navigates back to the main page. It does not change the
                // player level.
                ToMainPage();
                break;
            case "BTN_OK":
                break;
            case "BTN_RETRY":
                break;
        }
    }


}
