using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Leaderboards screen state. Its transitions never hide the banner themselves.
/// </summary>
public class LeaderboardsPageState : IAppStates
{
    private readonly AppStatesManager appStatesManager;
  

    public LeaderboardsPageState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "LeaderboardsScene";
        appStatesManager = AppStatesManager;
    }



    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState() {
        // The leaderboards play the menu music, which restarts it after the game page stopped it.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.PlayMusic();
    }

    //Typically this is an on update method --->public void UpdateState(){}

    public void UpdateState(){}



    //here we define state switch method methods.
    //These method are confirmed by the local manager and can be called elsewhere to switch to another state.

    public void ToSplashScreenState()
    {
        appStatesManager.LoadScene(appStatesManager.splashScreenPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.splashScreenPageState);
    }

    public void ToMainPage()
    {
        // Only the main, game, level-select and achievements routes check for new content first.
        // The other routes open their screen directly.
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            // The destination is stored for the new-content screen before switching to it.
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

        // Unmatched commands are ignored. Continue increments and saves the player level before
        // going to the main page.
        switch (Command)
        {
            case "CongratsMSG_BTN_CONTINUA":
                // The level is saved right after the increment, so a crash during the scene load
                // does not lose it.
                MyDataManager.playerData.ActualUserLevel++;
                MyDataManager.current.SavePlayerData();
                ToMainPage();
                break;
            case "CongratsMSG_BTN_SHARE_FB":
                // The share command only returns to the main page. The level stays unchanged.
                ToMainPage();
                break;
        }
    }
}
