/*
 * Starts the app, routes menu requests to AppStatesManager states, opens and closes the shared
 * message window and watches screen orientation, with a static current reference to itself. Start
 * launches InitApp, which initialises data and strings, applies orientation, waits a second and
 * picks the first state from the saved language and tutorial flags. BTN_MainMenu sets a lock that
 * UnlockMaiMenu clears 0.3 seconds later, so repeated taps inside that window are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class m_AppController : MonoBehaviour
{
    public static m_AppController current;
    /// <summary>
    /// When set, Awake turns off Unity's logger, so Debug.Log output stops for the whole app.
    /// </summary>
    public bool isReleaseVersion;
    public bool AreGameServicesEnabled;//impostare TRUE PRIMA DI COMPILARE LA RELEASE !!!

    public bool CANSetAdvertisingForRelease;
    public bool MakeRealShopTransactions;//settare a TRUE prima di compilare per rilascio!!
    [SerializeField] private bool AutoSetDefaultOrientation;
    [SerializeField] private bool ShowLanguageSelectAtFirstRun;
    public bool ShowCheckPointCanvas; //testing-release

    #region Script variables

    [SerializeField] private BottomMenuManager myBottomMenu = null;
    [SerializeField] private AppStatesManager myAppStatesManager = null;
    [SerializeField] private MessageWindow myMessageWindow = null;
    /// <summary>
    /// Kept in step with the window by OpenMessageWindow and CloseMessageWindow.
    /// </summary>
    public bool isMessageWindowOpen = false;
    public bool isGameModeSelectWindowOpen = false;


    /// <summary>
    /// When true, orientation is polled every 1.2 seconds; otherwise it is checked only once, right
    /// after Awake.
    /// </summary>
    [SerializeField] private bool CheckScreenOrientationRepeating;
    private ScreenOrientation currentScreenOrientation;

    public delegate void OrientationChanged(ScreenOrientation newOrientation);
    /// <summary>
    /// Raised with the new orientation whenever a check sees Screen.orientation differ from the
    /// last recorded value.
    /// </summary>
    public static event OrientationChanged NotifyScreenOrientationChanged;

    public delegate void OnGoBackEventDelegate(string WindowToClose);
    /// <summary>
    /// This is a plain public static delegate rather than an event, so any code can invoke it or
    /// replace all subscribers by assigning with =.
    /// </summary>
    public static OnGoBackEventDelegate GoBackGeneralEvent;

    private bool isMainMenuLocked; //the menu buttons of the bottom menu lock system

    #endregion

    public bool DirectStartFromGamePage = true;

    public void FireGoBackGeneralEvent(string WindowToClose)
    {
        // A delegate with no subscribers is null, and invoking it would throw.
        if (GoBackGeneralEvent != null)
        {
            Debug.Log("FireGoBackGeneralEvent: WindowToClose:" + WindowToClose);
            GoBackGeneralEvent(WindowToClose);
        }
    }

    private void Awake()
    {
        //-----fullscreen di default OFF------
        Screen.fullScreen = false;
        //-----------------------
        current = this;
        // Because the starting orientation is recorded here, the first check fires the event only
        // if the orientation has already changed.
        currentScreenOrientation = Screen.orientation;

        //-- check for screen orientation changed ---
        if (CheckScreenOrientationRepeating) InvokeRepeating("RepeatigCheckScreenOrientation", 0f, 1.2f);
        else Invoke("RepeatigCheckScreenOrientation", 0f);

        // Done in Awake so that the Debug.Log calls in Start and InitApp are hidden too.
        if (isReleaseVersion) Debug.unityLogger.logEnabled = false; //Ticket 97

    }//end Awake()

    void Start()
    {
        // Runs as a coroutine so it can pause for a second before settings and the first state are
        // applied.
        StartCoroutine(InitApp());

        Debug.Log("appName: " + MyLocalizedStrings.current.GetLocalizedString("appName"));
        Debug.Log("appLanguage: " + MyLocalizedStrings.current.selectedLanguage);

    }//end Start()

    private System.Collections.IEnumerator InitApp()
    {
        MyDataManager.current.InitMe();
        MyLocalizedStrings.current.InitMe();

        //---- The call of the method of controlling the orientation of the app ---
        if (AutoSetDefaultOrientation)
        {
            // A null appLanguage marks the first run throughout InitApp, since no language has
            // ever been saved.
            if (MyDataManager.playerData.appLanguage == null)
            {
                //if the app is at first run , set default orientation for the current device type.
                AppSettingsGeneralManager.current.SetDeviceOrientation(TabletOrPhoneDetector.GetDefaultOrientationForCurrentDevice(), false);
            }
            else
            {
                //if the app is NOT at first run , set the current saved device orientation and prevent to save it again.
                AppSettingsGeneralManager.current.SetDeviceOrientation(MyDataManager.playerData.DeviceOrientation, false);
            }

        }

        yield return new WaitForSeconds(1);
        // Settings are initialised after the orientation was set and the one-second wait has
        // passed.
        AppSettingsGeneralManager.current.initAppSettings(true);

        // First run goes to language select or, when that is off, saves English and opens the main
        // or game page. Otherwise ShowTutorial opens the tutorial. Otherwise
        // DirectStartFromGamePage chooses between the main and game page.
        if (MyDataManager.playerData.appLanguage == null)//if the player has never opted for a language this is the first run of the App
        {

            //------ if first run -----------
            myAppStatesManager.languageSelectState.isFirstRun = true;

            if (AutoSetDefaultOrientation)
            {
                // The default orientation is stored in player data and settings are initialised
                // again so they start from it.
                MyDataManager.playerData.DeviceOrientation = TabletOrPhoneDetector.GetDefaultOrientationForCurrentDevice();
                AppSettingsGeneralManager.current.initAppSettings(true);//ReInit the AppSettings, to avoid the first run error.
            }

            /***** WARNING - DISABLE-ENABLE TUTORIAL IN RUN-TIME (since v1.8.2) *****/
            /***** DISABLING THE FIRST RUN SELECT LANGUAGE AND AUTOMATIC INITIAL GAME CONFIGURATION (from v2.0) *****/
            if (ShowLanguageSelectAtFirstRun)
            {
                //go to First Run select language and configure game
                BTN_MainMenu("LanguageSelectState");
            }
            else
            {
                //init default player data, for log-in without configuration screen
                MyDataManager.playerData.appLanguage = "EN";
                // Saving a language here means the next launch no longer counts as a first run.
                MyDataManager.current.SavePlayerData();
                //go to Start Game Screen
                if (!DirectStartFromGamePage)
                    BTN_MainMenu("MainPageState");
                else
                    BTN_MainMenu("GamePageState");
            }

            yield return true;
        }
        else if (MyDataManager.playerData.ShowTutorial)
        {
            BTN_MainMenu("TutorialSceneState"); //play tutorial, the BTN_MainMenu after tutorial completition, will take player to the main page

            yield return true;
        }
        else
        {
            if (!DirectStartFromGamePage)
                BTN_MainMenu("MainPageState");
            else
                BTN_MainMenu("GamePageState");
            yield return true;
        }

        /********** END - WARNING - DISABLE-ENABLE TUTORIAL IN RUN-TIME **********/

        yield return true;
    }

    public void IsFirstRun()
    {

    }


    #region CheckOrientation
    private System.Collections.IEnumerator CheckScreenOrientation()
    {
        while (true)
        {
            if (currentScreenOrientation != Screen.orientation)
            {
                currentScreenOrientation = Screen.orientation;
                if (NotifyScreenOrientationChanged != null) NotifyScreenOrientationChanged(currentScreenOrientation);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Scheduled by Invoke or InvokeRepeating in Awake. It stores the new orientation before
    /// raising the event, so each change is reported once.
    /// </summary>
    private void RepeatigCheckScreenOrientation()
    {
        if (currentScreenOrientation != Screen.orientation)
        {
            currentScreenOrientation = Screen.orientation;
            if (NotifyScreenOrientationChanged != null) NotifyScreenOrientationChanged(currentScreenOrientation);
        }
    }
    #endregion



    public float GetBottomMenuHeight()
    {
        return myBottomMenu.GetBottomMenuHeight();
    }

    public void LoadScene(string sceneToload)
    {
        // The bottom menu highlight is keyed by the same scene name that is then loaded through
        // m_SceneManager.
        myBottomMenu.SetSelectedButton(sceneToload);
        m_SceneManager.current.LoadScene(sceneToload);
    }

    public void InvalidateAppCaches()
    {
        Debug.Log("InvalidateAppCaches - No caches defined...");
        // Only the local notification cache flag is cleared here.
        LocalNotificationsManager.current.isNotificationCacheValid = false;
    }

    public void SetBottomMenuVisibility(bool visible)
    {
        // The menu is relocalised each time its visibility is set, so its labels follow the
        // current language.
        myBottomMenu.ToggleBottomMenu(visible);
        myBottomMenu.LocalizeMenu();
    }

    public void TutorialCompleted()
    {
        myAppStatesManager.goToState(myAppStatesManager.mainPageState); //Directly Go to main page after tutorial, without "FirstRun Language Select Screen"
    }

    //SCENE BUTTONS
    public void OpenSettingsScene()
    {
        // Switches state directly, not through BTN_MainMenu, so the 0.3 second menu lock neither
        // blocks this nor is set by it.
        myAppStatesManager.goToState(myAppStatesManager.appSettingsState);
    }

    public void BTN_OpenGeneralMenu()
    {
        // Locks the menu for 0.3 seconds, so BTN_MainMenu calls right after opening the general
        // menu are ignored.
        isMainMenuLocked = true;
        GeneralMenuManager.current.OpenGeneralMenu();
        Invoke("UnlockMaiMenu", 0.3f);
    }

    public void BTN_RewardedChest()
    {
        isMainMenuLocked = true;
        Invoke("UnlockMaiMenu", 0.3f);
    }


    public void BTN_MainMenu(string stateToLoad)
    {
        // Each branch compares stateToLoad with the runtime type name of a state object, so the
        // string must equal that type's full name, e.g. "GamePageState" for a class GamePageState
        // outside any namespace. Example: for two taps 0.2 seconds apart, the first sets the lock
        // and changes state, and the second finds the lock set and falls to the final else.
        if (stateToLoad == myAppStatesManager.splashScreenPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.splashScreenPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.mainPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.mainPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.gamePageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.gamePageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.levelSelectPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.levelSelectPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.shopPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.shopPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.newContentAvailableState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.newContentAvailableState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.languageSelectState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.languageSelectState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.achievementsPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.achievementsPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.leaderboardsPageState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.leaderboardsPageState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.appSettingsState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.appSettingsState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else if (stateToLoad == myAppStatesManager.tutorialSceneState.GetType().ToString() && !isMainMenuLocked)
        {
            isMainMenuLocked = true;
            myAppStatesManager.goToState(myAppStatesManager.tutorialSceneState);
            Invoke("UnlockMaiMenu", 0.3f);
        }
        else
        {
            // The warning is logged only for unknown names requested while unlocked; requests made
            // during the lock are dropped silently.
            if (!isMainMenuLocked)
                Debug.Log("mAppController BTN_MainMenu WARNING: the state requested: " + stateToLoad + " is NOT in list...add it here");
        }
    }

    /// <summary>
    /// This is called only through Invoke by its name string, so renaming it without updating those
    /// strings would leave the menu locked for good.
    /// </summary>
    private void UnlockMaiMenu()
    {
        isMainMenuLocked = false;
    }

    public void ShowLeaderboardsUI()
    {
        isMainMenuLocked = true;
        // The lock also covers opening the native leaderboards UI, which is given an empty string.
        CrossPlatformNativesManager.current.ShowLeaderboardsUI(string.Empty);
        Invoke("UnlockMaiMenu", 0.3f);
    }

    public void OpenMessageWindow(MessageWindowContent myMessage)
    {
        // The window's GameObject is activated before its OpenMessageWindow runs, so the component
        // is active while it fills in the content.
        myMessageWindow.gameObject.SetActive(true);
        myMessageWindow.OpenMessageWindow(myMessage);
        isMessageWindowOpen = true;
    }

    public void CloseMessageWindow()
    {
        myMessageWindow.CloseMessageWindow();
        isMessageWindowOpen = false;
    }

    public void ExecCommand(string myCommand)
    {
        // The current state handles the command first and the window is closed afterwards. If the
        // command itself calls OpenMessageWindow, that close still runs after it.
        myAppStatesManager.currentState.ExecCommand(myCommand);

        CloseMessageWindow();
    }//end ExecCommand()
}
