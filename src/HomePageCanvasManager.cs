/*
 * Shows and hides the home page panel and handles its buttons. Each button forwards to another
 * singleton manager: the home controller, app controller, native leaderboards, challenge canvas or
 * prize spinner. It then plays the same click sound and selection haptic. The no-ads button only
 * logs and gives that feedback. ShowCanvas first refreshes the no-ads button from the saved player
 * data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class HomePageCanvasManager : MonoBehaviour
{
    // --------- STATES ---------

    AppStatesManager mAppStatesManager;

    /// ---------------- INSPECTOR -------------
    [SerializeField]
    GameObject mCanvas;

    [SerializeField]
    Button NoAdsButton;

    /// <summary>
    /// The AppStatesManager is looked up on the app controller's object, so m_AppController.current
    /// has to be set before this Awake runs.
    /// </summary>
    private void Awake()
    {
       mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    private void InitME()
    {
        // Only a pro player changes the button, and nothing here sets it back to interactable.
        if(MyDataManager.playerData.isProVersion)
        {
            NoAdsButton.interactable = false;
        }
    }

    /// <summary>
    /// InitME runs before the panel is activated, so the button already has its state on the first
    /// frame it is visible.
    /// </summary>
    public void ShowCanvas()
    {
        InitME();
        mCanvas.SetActive(true);
    }

    public void HideCanvas()
    {
        mCanvas.SetActive(false);
    }

    // ---------- BTNS ----------
    public void Play_BTN()
    {
       // The choice of which level to play is made in HomePageController.DecideWhatToPlay.
       HomePageController.current.BigPlay_BTN();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

    }

    public void OpenGeneralMenu_BTN()
    {
        m_AppController.current.BTN_OpenGeneralMenu();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void ShowLeaderboards_BTN()
    {
        CrossPlatformNativesManager.current.ShowLeaderboardsUI(string.Empty);
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void OpenNoAds_BTN()
    {
        Debug.Log("HomePageCanvasManager OpenNoAds_BTN()");
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void OpenChallenges_BTN()
    {
        Debug.Log("HomePageCanvasManager OpenChallenges_BTN()");
        HyperChallengeHomeCanvasManager.current.OpenCanvas();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

     public void OpenGift_BTN()
    {
        Debug.Log("HomePageCanvasManager OpenGift_BTN()");
        PrizeSpinnerGeneralManager.current.OpenCanvas();
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }
}
