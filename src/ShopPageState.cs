using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop screen state. ExternalTransactionsList holds purchases made outside the shop screen, which the
/// shop controllers grant and clear when they open.
/// </summary>
public class ShopPageState : IAppStates
{
    private readonly AppStatesManager appStatesManager;

    /// <summary>
    /// Never null; the shop controllers read Count, walk it and Clear it.
    /// </summary>
    public List<VoxelBusters.NativePlugins.BillingTransaction> ExternalTransactionsList = new List<VoxelBusters.NativePlugins.BillingTransaction>();

    public ShopPageState(AppStatesManager AppStatesManager)
    {
        //first we set the scene to load
        SceneToLoadName = "ShopScene";
        appStatesManager = AppStatesManager;
    }

    //now the manager can access the SceneToLoadName of each Appstate without brutal switch
    public string SceneToLoadName { get; set; }

    public void StartState()
    {
        // Schermata di menu: niente bottom menu, musica del menu.
        appStatesManager.SetBottomMenuVisibility(false);
        mSoundsManager.current.PlayMusic();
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
    ///Runs the commands of this state's scene (message window buttons, scene buttons); unknown commands are ignored.
    ///</summary>
    public void ExecCommand(string Command)
    {
        Debug.Log("ExecCommand for State: " + GetType() + " Requested Command: " + Command);

        // BTN_OK e BTN_RETRY arrivano dai messaggi dello shop: basta chiudere la finestra.
        switch (Command)
        {
            case "BTN_OK":
                break;
            case "BTN_RETRY":
                break;
        }
    }
}
