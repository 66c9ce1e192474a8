using EasyMobile;
using UnityEngine;

/// <summary>
/// State for the screen that announces new content. The other states route here first, having set
/// StateToGo to the final destination.
/// </summary>
public class NewContentAvailableState : IAppStates
{
    private readonly AppStatesManager appStatesManager;


    public NewContentAvailableState(AppStatesManager AppStatesManager)
	{
        //first we set the scene to load
        SceneToLoadName = "NewContentAvailableScene";
        appStatesManager = AppStatesManager;
    }


	
	//now the manager can access the SceneToLoadName of each Appstate without brutal switch
	public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState()
    {
        // On entry this screen plays the music and hides the banner. That is why callers do not
        // hide it before switching here.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.PlayMusic();
        AdvertisingManager.current.HideADmobBanner();
    }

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
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToMainPage()
    {
        // These routes skip the pending-content check to avoid looping back to this same screen.
        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToGamePage()
    {
        // The planet bundle step runs before the game scene loads, as in MainPageState.ToGamePage.
        appStatesManager.levelSelectPageState.LoadPlanetAssetBundle();
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
        appStatesManager.LoadScene(appStatesManager.levelSelectPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.levelSelectPageState);
        AdvertisingManager.current.HideADmobBanner();
    }

    public void ToShopPage()
    {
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
        // Like the routes above, this one skips the pending-content check, so it cannot loop back
        // to this same screen.
        appStatesManager.LoadScene(appStatesManager.achievementsPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.achievementsPageState);
        AdvertisingManager.current.HideADmobBanner();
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

        // Unmatched commands are ignored. Continue increments and saves the player level, then
        // goes to the main page.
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
