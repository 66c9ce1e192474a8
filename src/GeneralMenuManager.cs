/*
 * Drives a menu on its own canvas. Other code opens and closes it through the static current
 * instance, and UI buttons call its public methods. Three sub-panels (credits, contact, privacy)
 * each pair a GameObject with a bool flag, and GoBack reads those flags to close the topmost open
 * panel before closing the menu itself. Several buttons pass an AppState name to
 * m_AppController.current and then close the menu. Sharing closes the menu while the native share
 * sheet is up and reopens it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralMenuManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so when several instances exist the last one to wake is the one other
    /// code reaches.
    /// </summary>
    public static GeneralMenuManager current;

    [HideInInspector]
    public bool isOpen = false;
    [SerializeField]
    private Canvas GeneralCanvas;

    [SerializeField]
    private GameObject MainPanel;
    [SerializeField]
    private GameObject CreditsPanel;
    /// <summary>
    /// Each panel flag must change together with its panel's active state, because GoBack reads
    /// only the flags and never the GameObjects.
    /// </summary>
    bool isCreditsPanelOpen = false;
    [SerializeField]
    private GameObject ContactUsPanel;
    bool isContactUsPanelOpen = false;
    [SerializeField]
    private GameObject PrivacyPanel;
    bool isPrivacyPanelOpen = false;

    [SerializeField]
    private UnityEngine.UI.Button MeowButton;
    [SerializeField]
    private AudioSource MeowSound;

    /// <summary>
    /// Hides the menu during Awake, so it starts closed whatever active state the canvas was saved
    /// with.
    /// </summary>
    private void Awake() {
        current = this;
        Init();
    }

    private void Init() {
        HideGeneralMenu();
    }

    public void OpenGeneralMenu() {
        GeneralCanvas.gameObject.SetActive(true);
        isOpen = true;
    }

    public void CloseGeneralMenu() {
        GeneralCanvas.gameObject.SetActive(false);
        isOpen = false;
    }

    private void HideGeneralMenu() {
        GeneralCanvas.gameObject.SetActive(false);
        CloseCreditsPanel();
        CloseContactUsPanel();
        isOpen = false;
    }

    /// <summary>
    /// Closes one layer per call in a fixed order: credits, then contact, then privacy. Only when
    /// no flag is set does it close the whole menu. If credits and contact are both open, it takes
    /// three calls to close the menu.
    /// </summary>
    public void GoBack() {
        if (isCreditsPanelOpen) {
            CloseCreditsPanel();
        }
        else if (isContactUsPanelOpen) {
            CloseContactUsPanel();
        }
        else if (isPrivacyPanelOpen) {
            ClosePrivacyPanel();
        }
        else {
            CloseGeneralMenu();
        }
    }

    private void OpenCreditsPanel() {
        isCreditsPanelOpen = true;
        CreditsPanel.SetActive(true);
    }

    private void CloseCreditsPanel() {
        CreditsPanel.SetActive(false);
        isCreditsPanelOpen = false;
    }

    private void OpenContactUsPanel() {
        isContactUsPanelOpen = true;
        ContactUsPanel.SetActive(true);
    }

    private void CloseContactUsPanel() {
        ContactUsPanel.SetActive(false);
        isContactUsPanelOpen = false;
    }
    
    private void OpenPrivacyPanel() {
        isPrivacyPanelOpen = true;
        PrivacyPanel.SetActive(true);
    }

    private void ClosePrivacyPanel() {
        PrivacyPanel.SetActive(false);
        isPrivacyPanelOpen = false;
    }


    #region UI_BUTTONS_Methods
    public void Close_BTN() {
        GoBack();
    }

    public void BTN_Settings() {
        m_AppController.current.BTN_MainMenu(AppState.AppSettingsState.ToString());
        CloseGeneralMenu();
    }

    /// <summary>
    /// Closing first and then waiting for the end of the frame inside the coroutine lets a frame
    /// render with the menu canvas inactive before the share call is made.
    /// </summary>
    public void BTN_Share() {
        CloseGeneralMenu();
        StartCoroutine(ShareSheetActions());
    }

    IEnumerator ShareSheetActions() {
        yield return new WaitForEndOfFrame();
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);

        // Polls the native manager's flag once per frame, and the menu stays closed until that
        // flag turns true.
        while (!CrossPlatformNativesManager.current.hasShareSheetFinishedSharing) {
            yield return new WaitForEndOfFrame();
        }

        OpenGeneralMenu();
        yield return null;
    }

    public void BTN_Rate() {
        CrossPlatformNativesManager.current.RateMyApp_BTN();
    }

    public void BTN_ContactUS() {
        OpenContactUsPanel();
    }

    /// <summary>
    /// Maps a link code to a fixed URL and opens it. Any unrecognised code, null included, falls to
    /// the default case and opens the same address as "website".
    /// </summary>
    public void OpenLink_BTN(string linkCode) {
        string _url = string.Empty;
        switch (linkCode) {
            case "mail":
            _url = "mailto:help@studio.example";
            break;

            case "website":
            _url = "http://www.studio.example";
            break;

            case "facebook":
            _url = "https://www.facebook.com/examplestudio/";
            break;

            case "instagram":
            _url = "https://www.instagram.com/examplestudio_media/";
            break;

            case "twitter":
            _url = "https://twitter.com/examplestudio";
            break;

            case "privacy":
            _url = "http://www.studio.example/legal/privacypolicy.php";
            break;

            case "appStoreHome":
            _url = "https://play.google.com/store/apps/dev?id=DEVELOPER_ID";
            break;

            default:
            _url = "http://www.studio.example";
            break;
        }

        Application.OpenURL(_url);
    }

    public void BTN_PrivacyPanel() {
        OpenPrivacyPanel();
    }

    /// <summary>
    /// Subscribes before loading so the loaded event reaches ShowConsentDialog. The handler removes
    /// itself after showing, so each call adds exactly one pending subscription.
    /// </summary>
    public void OpenGDPRDialog() {
        MoPubManager.OnConsentDialogLoadedEvent += ShowConsentDialog;
        MoPubAndroid.LoadConsentDialog();
    }

    private void ShowConsentDialog() {
        MoPubAndroid.ShowConsentDialog();
        MoPubManager.OnConsentDialogLoadedEvent -= ShowConsentDialog;
    }

    public void BTN_Shop() {
        m_AppController.current.BTN_MainMenu(AppState.ShopPageState.ToString());
        CloseGeneralMenu();
    }

    public void BTN_Achievements() {
        m_AppController.current.BTN_MainMenu(AppState.AchievementsPageState.ToString());
        CloseGeneralMenu();
    }

    public void BTN_Leaderboards() {
        m_AppController.current.ShowLeaderboardsUI();
        CloseGeneralMenu();
    }

    public void BTN_Tutorial() {
        m_AppController.current.BTN_MainMenu(AppState.TutorialSceneState.ToString());
        CloseGeneralMenu();
    }

    public void BTN_Credits() {
        OpenCreditsPanel();
    }

    /// <summary>
    /// Random.Range with floats can return either end, so the pitch lies between 0.5 and 1.3
    /// inclusive. Because the button stays disabled for 2 seconds, the meow count and the analytics
    /// event can fire at most once in that time.
    /// </summary>
    public void BTN_Meow() {
        MeowButton.interactable = false;
        AchievementsManager.current.UpdateParam(AchievementsParams.Achievement_TotalMeows, 1);

        MeowSound.pitch = UnityEngine.Random.Range(0.5f, 1.3f);
        MeowSound.Play();

        // Invoke looks the method up by its string name, so renaming EnableMeowButton would
        // silently leave the button disabled.
        Invoke("EnableMeowButton", 2f);
        
        InternalAnalyticsManager.current.SendGenericCustomEvent("MeowBtnPressed", 0);
    }

    /// <summary>
    /// Besides re-enabling the button, this closes the menu and sends the user to the main page
    /// when new contents are reported as available.
    /// </summary>
    private void EnableMeowButton() {
        MeowButton.interactable = true;

        //New contents are available
        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable()) {
            CloseGeneralMenu();
            m_AppController.current.BTN_MainMenu(AppState.MainPageState.ToString());
        }
    }
    #endregion

}
