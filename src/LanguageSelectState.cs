using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Language picker state. Depending on its two flags, it routes to the tutorial, the settings page
/// or the main page after a choice.
/// </summary>
public class LanguageSelectState : IAppStates
{
    private readonly AppStatesManager appStatesManager;
    /// <summary>
    /// Set by the caller on first launch. It is cleared when consumed, so the tutorial is offered
    /// only once per set.
    /// </summary>
    public bool isFirstRun;
    /// <summary>
    /// Set when the picker was opened from settings, so the player returns there. It is cleared
    /// when consumed.
    /// </summary>
    public bool ReturnToAppSettingsPage;

    public LanguageSelectState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "LanguageSelect";
        appStatesManager = AppStatesManager;
    }



    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }



    //We can use StartState and UpdateState to avoid using lot of awakes and updated all time, because in this way the game uses
    //these methods only when the game state is changed.
    //Typically this is a preload method --->  public void StartState(){ }

    public void StartState()
    {
        // This screen leaves the music and the banner as they were. Only the bottom menu is
        // hidden.
        appStatesManager.SetBottomMenuVisibility(false);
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
    }

    public void ToMainPage()
    {
        // An open message window is closed before the scene changes, so it does not stay over the
        // next screen.
        m_AppController.current.CloseMessageWindow();
        appStatesManager.LoadScene(appStatesManager.mainPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.mainPageState);
    }

    public void ToGamePage()
    {
        m_AppController.current.CloseMessageWindow();
        appStatesManager.LoadScene(appStatesManager.gamePageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.gamePageState);
    }

    public void ToLevelSelectPage()
    {
        m_AppController.current.CloseMessageWindow();
        appStatesManager.LoadScene(appStatesManager.levelSelectPageState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.levelSelectPageState);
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
        m_AppController.current.CloseMessageWindow();
        appStatesManager.LoadScene(appStatesManager.newContentAvailableState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.newContentAvailableState);
    }

    public void ToLanguageSelectState()
    {
        m_AppController.current.CloseMessageWindow();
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
        m_AppController.current.CloseMessageWindow();
        appStatesManager.LoadScene(appStatesManager.appSettingsState.SceneToLoadName);
        appStatesManager.SetCurrentState(appStatesManager.appSettingsState);
    }

    public void ToTutorialPage()
    {
        m_AppController.current.CloseMessageWindow();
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

        // A command that matches no case still falls through to the cache invalidation and
        // navigation below. Only BTN_ANNULLA leaves early.
        switch (Command)
        {
            case "BTN_SET_LANG_IT":
                MyLocalizedStrings.current.SetLanguage("IT");
                break;
            case "BTN_SET_LANG_EN":
                MyLocalizedStrings.current.SetLanguage("EN");
                break;
            case "BTN_SET_LANG_DE":
                MyLocalizedStrings.current.SetLanguage("DE");
                break;
            case "BTN_SET_LANG_SP":
                MyLocalizedStrings.current.SetLanguage("SP");
                break;
            case "BTN_SET_LANG_FR":
                MyLocalizedStrings.current.SetLanguage("FR");
                break;
            case "BTN_SET_LANG_NOR":
                MyLocalizedStrings.current.SetLanguage("NOR");
                break;
            case "BTN_ANNULLA":
                // Cancel returns before the caches are invalidated and before any navigation, so
                // the screen stays open unchanged.
                return;
        }

        // Cached app data is cleared after a language change so that text is rebuilt in the new
        // language.
        m_AppController.current.InvalidateAppCaches();

        // First run takes priority over returning to settings. If both flags are set, only
        // isFirstRun is cleared.
        if (isFirstRun)
        {
            isFirstRun = false;
            ToTutorialPage();
        }
        else if (ReturnToAppSettingsPage)
        {
            ReturnToAppSettingsPage = false;
            ToAppSettingsPage();
        }
        else
        {
            ToMainPage();
        }
    }
}
