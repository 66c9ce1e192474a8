/*
 * Drives the pre-game canvas. ShowCanvas resets the bottom menu and collapses the sub menu,
 * refreshes the level and score labels from other singletons, and then turns the canvas on;
 * HideCanvas only turns it off. The isSubMenuOpen flag is shared by OpenSubMenu, CloseSubMenu and
 * MainMenuToggle_BTN, so the two menu methods must stay mirror images for the flag to match what
 * is on screen. Most public button handlers play the same click sound and selection haptic, then
 * pass the action to another manager through its current instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameReadyCanvasManager : MonoBehaviour
{

    /// <summary>
    /// Looked up once in Awake from m_AppController.current, so that controller must already be set
    /// when this component wakes.
    /// </summary>
    AppStatesManager mAppStatesManager;

    #region Serialized Fields

    [SerializeField] GameObject BottomMenuPanel;

    [SerializeField] private Button NoAdsButton;

    [SerializeField] private Button AvatarSelectButton;

    [SerializeField] private Button LevelSelectButton;

    [SerializeField] private Button MainMenuButton;

    [SerializeField] private GameObject SubMenuPanel;

    [SerializeField] private Canvas GameReadyCanvas;

    [SerializeField] private Button EnableTouchPanelButton;

    [SerializeField] private GameObject TouchPanel;



    [SerializeField] private TextMeshProUGUI HyperCurrentLevel_TMP;

    [SerializeField] private TextMeshProUGUI HyperCurrentScore_TMP;

    [SerializeField] private TextMeshProUGUI HyperNewRecord_TMP;

    [SerializeField] private TextMeshProUGUI HyperBestRecord_TMP;



    #endregion


    #region  Fields

    /// <summary>
    /// True only while the sub menu panel is shown; OpenSubMenu and CloseSubMenu are the only
    /// writers, and MainMenuToggle_BTN reads it to choose between them.
    /// </summary>
    bool isSubMenuOpen = false;

    #endregion



    private void Awake()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>(); //get a reference for this  AppStates manager from where we can call these things to show things up..




        // Starts closed so the flag and the panels agree from the first frame.
        CloseSubMenu();
    }


    /// <summary>
    /// When isReviving is true the bottom menu panel is hidden, otherwise it is shown; every other
    /// reset step runs in both cases.
    /// </summary>
    public void ShowCanvas(bool isReviving = false)
    {

        BottomMenuPanel.SetActive(!isReviving);

        NoAdsBTNToggle();


        // Each showing starts with the sub menu collapsed, whatever state the canvas was in when
        // it was hidden.
        CloseSubMenu();

        AvatarSelectButton.gameObject.SetActive(true);

        LevelSelectButton.gameObject.SetActive(true);


        // Brings back the button that EnableTouchPanelBTN hides, although the touch panel itself
        // is not switched off here.
        EnableTouchPanelButton.gameObject.SetActive(true);


        HyperCommonElementsUpdate();



        // The labels are filled before activation so the canvas never appears with old values.
        GameReadyCanvas.gameObject.SetActive(true);

    }



    public void HideCanvas()
    {


        GameReadyCanvas.gameObject.SetActive(false);
    }
    void NoAdsBTNToggle()
    {



        // Pro players still see the No Ads button but cannot press it; for everyone else it stays
        // pressable.
        if (MyDataManager.playerData.isProVersion)
        {
            NoAdsButton.interactable = false;
        }
        else
        {
            NoAdsButton.interactable = true;
        }


    }

    void HyperCommonElementsUpdate()
    {


        // The level index is shown one-based, so an index of 0 reads as "LVL 1" and 4 reads as
        // "LVL 5".
        HyperCurrentLevel_TMP.text = "LVL " +(HyperAppController.current.GetLevelToPlay() + 1).ToString();
        HyperCurrentScore_TMP.text = HyperScoreManager.current.GetCurrentSessionScore().ToString();
    }


    public void EnableTouchPanelBTN()
    {
        // A one-way swap: the button hides itself and reveals the touch panel.
        EnableTouchPanelButton.gameObject.SetActive(false);

        TouchPanel.SetActive(true);
    }

    public void MainMenuToggle_BTN()
    {

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);


        // Each press flips the sub menu to the opposite state.
        if (isSubMenuOpen)
        {
            CloseSubMenu();
        }
        else
        {
            OpenSubMenu();
        }



    }

    void OpenSubMenu()
    {
        SubMenuPanel.SetActive(true);

        // The avatar, level and No Ads buttons are hidden while the sub menu is up, so the two
        // button sets never show together.
        AvatarSelectButton.gameObject.SetActive(false);

        LevelSelectButton.gameObject.SetActive(false);

        NoAdsButton.gameObject.SetActive(false);


        isSubMenuOpen = true;
    }

    void CloseSubMenu()
    {
        SubMenuPanel.SetActive(false);

        AvatarSelectButton.gameObject.SetActive(true);

        LevelSelectButton.gameObject.SetActive(true);

        // Only visibility is restored here; whether the button can be pressed is set separately by
        // NoAdsBTNToggle.
        NoAdsButton.gameObject.SetActive(true);



        isSubMenuOpen = false;
    }




    //sub menu BTNS

    public void NoAdsBTN()
    {

        Debug.LogError("NO ADS PRESSED");


        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void AvatarSelectBTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);


        // Opening the avatar screen leaves this canvas active; hiding it is up to the caller.
        AvatarSelectCanvasManager.current.ShowCanvas();

    }

    public void LevelSelect_BTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        // Hands off to the level select canvas without changing this canvas or the sub menu.
        HyperLevelSelectCanvasManager.current.OpenCanvas();

    }

    public void OpenSettingsBTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        Debug.LogError("OpenSettingsBTN PRESSED");


    }

    public void OpenGeneralMenu_BTN()
    {

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        // The general menu is opened by the app controller, not by this canvas.
        m_AppController.current.BTN_OpenGeneralMenu();



    }

    public void RateMyAppBTN()
    {

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        CrossPlatformNativesManager.current.RateMyApp_BTN();


    }

    public void PrivacyPolicyBTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        Debug.LogError("PrivacyPolicyBTN PRESSED");

    }

    public void CreditsBTN()
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        Debug.LogError("CreditsBTN PRESSED");

    }



    public void ShowLeaderboards_BTN()
    {

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);


        Debug.Log("GameReadyCanvasManager:::::SHOW LEADERBOARDS BTN");


        // The leaderboard request is passed straight to the score manager.
        HyperScoreManager.current.OpenLeaderboards();
    }



    public void Share_BTN()
    {


        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

        Debug.Log("GameReadyCanvasManager:::::SHARE BTN");


        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);


    }


    public void RestorePurchases_BTN()
    {


        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);


        // Restoring purchases is handled entirely by the shop manager.
        HyperShopManager.current.RestorePurchases();
    }


}
