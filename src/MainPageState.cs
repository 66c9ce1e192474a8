using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Main menu state. On top of navigation, it handles the rewarded chest and the quit confirmation
/// buttons.
/// </summary>
public class MainPageState :  IAppStates
{
    private readonly AppStatesManager appStatesManager;

    public MainPageState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "GeometrySlalomHome";
        appStatesManager = AppStatesManager;
    }



    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState() {
        // The main page restarts the music stopped by the game page and hides any banner left
        // visible.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.PlayMusic();
        AdvertisingManager.current.HideADmobBanner();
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
        // Both the pending-content check and StateToGo are needed so that the new-content screen
        // can resume to the main page.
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
            // The planet bundle step runs before the game scene load, matching the order used by
            // NewContentAvailableState.
            appStatesManager.levelSelectPageState.LoadPlanetAssetBundle();//load planet asset bundle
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
        // The shop, leaderboards, language, settings and tutorial routes skip the new-content
        // check.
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

        // Commands that match no case are ignored. The chest-close and quit-cancel buttons are
        // accepted and do nothing.
        switch (Command)
        {
            case "CongratsMSG_BTN_CONTINUA":
                // The player level is saved immediately after the increment, before the scene
                // change.
                MyDataManager.playerData.ActualUserLevel++;
                MyDataManager.current.SavePlayerData();
                ToMainPage();
                break;
            case "CongratsMSG_BTN_SHARE_FB":
                ToMainPage();
                break;
            case "RewardedChest_ShowADS":
                // Starts a rewarded ad through RewardedChestButton.current, so that button's
                // instance must exist in the loaded scene.
                RewardedChestButton.current.PlayRewardedAds();
                break;
            case "RewardedChest_Close":
                break;
            case "AppQuit_CONFIRM" :
                // Application.Quit has no effect in the editor. On device it ends the app.
                Application.Quit();
                break;
            case "AppQuit_ANNULLA":
                break;
        }
    }

  
}
