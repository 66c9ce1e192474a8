/*
 * Shows timed gameplay tips one at a time, only in RPG mode on level number 0 and only when the
 * current game mode does not disable tips. The tips come from the game mode's list; a coroutine
 * polls the game timer every second. Once the elapsed time reaches the current tip's SecondsToShow
 * while the game is neither paused nor over, it fills the window, calls PauseGameForTip and shows
 * the canvas. Closing the tip hides it, moves on to the next tip and starts a new polling cycle;
 * after the last tip the system resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class InGameTipsSystemManager : MonoBehaviour
{
    [SerializeField] private Canvas TipsCanvas;
    [SerializeField] private GameObject TipContainerWindow;
    [SerializeField] private TextMeshProUGUI TipTitle_TMP;
    [SerializeField] private TextMeshProUGUI TipDescription_TMP;
    [SerializeField] private Image TipIcon;
    [SerializeField] private Button CloseTipBTN;
    [SerializeField] private AudioSource TipSound;

    AppStatesManager mAppStatesManager;

    List<internalTipObject> ListOfTips;
    internalTipObject TipToShow;
    /// <summary>
    /// -1 so the first SetTipToShow call increments it to 0.
    /// </summary>
    int TipIndexToShow = -1;

    System.TimeSpan ElapsedTime;

    bool RunCheckCycle;
    Coroutine TipCycleRoutine;
    
    void Awake()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
        HideCanvas();
    }

    private void HideCanvas()
    {
        TipsCanvas.gameObject.SetActive(false);
    }

    private void ShowCanvas()
    {
        TipsCanvas.gameObject.SetActive(true);
        TipContainerWindow.transform.DOShakeScale(0.35f, new Vector3(0,0.2f,0), 11, 90f, true);
    }

    public void InitTipsSystem()
    {
        Debug.Log("InitTipsSystem");
        if (GameModeManager.current.CurrentGameMode_SO.DisableTips)
            return;

        if (mAppStatesManager.gamePageState.CurrentGameMode == GameModeType.RPGMODE && mAppStatesManager.gamePageState.ActualLevelNumber == 0)
        {
            // Resets before enabling the cycle, because ResetTipsSystem sets RunCheckCycle to
            // false.
            ResetTipsSystem();
            RunCheckCycle = true;
            SetTipToShow();
        }
        else
        {
            ResetTipsSystem();
        }
    }


    private void ResetTipsSystem()
    {
        TipIndexToShow = -1;
        ElapsedTime = new System.TimeSpan();
        RunCheckCycle = false;
        ListOfTips = GameModeManager.current.CurrentGameMode_SO.ListOfTips;        
        // Stops the cycle already running, so a new start never leaves two cycles.
        if (TipCycleRoutine != null)
        {
            StopCoroutine(TipCycleRoutine);
        }
    }

    IEnumerator CheckForTipCycle()
    {
        // The first check waits one second after the cycle starts.
        yield return new WaitForSeconds(1f);

        while (RunCheckCycle)
        {
            ElapsedTime = GameTimerManager.current.GetTime();

            // With SecondsToShow 2 the tip appears at the first check where the timer reads at
            // least 2 s; while the game is paused or over, polling continues and the tip waits.
            if (ElapsedTime.TotalSeconds >= TipToShow.SecondsToShow)
            {
                Debug.Log("CheckForTipCycle");
                if (!GameSceneController.current.isGamePaused && !GameSceneController.current.isGameOver)
                {
                    // Sets the time scale directly, outside InGameTimeScaleManager's request
                    // rules.
                    Time.timeScale = 1f;
                    ShowTip();
                    // Ends this cycle; the next one starts only from CloseTip through
                    // SetTipToShow.
                    yield break;
                }
            }
            yield return new WaitForSeconds(1f);
        }

        yield return null;

    }

    private void SetTipToShow()
    {
        TipIndexToShow++;
        if (TipIndexToShow >= ListOfTips.Count)
        {
            // Past the last tip, the reset puts the index back to -1 and stops polling without
            // starting a new coroutine.
            ResetTipsSystem();            
        }
        else
        {
            TipToShow = ListOfTips[TipIndexToShow];
            TipCycleRoutine = StartCoroutine(CheckForTipCycle());
        }
    }

    private void ShowTip()
    {
        Debug.Log("ShowTip");
        TipTitle_TMP.text = "TAP TO CLOSE";
        TipDescription_TMP.text = TipToShow.Text;
        TipIcon.GetComponent<Image>().sprite = TipToShow.Icon;
        GameSceneController.current.PauseGameForTip();
        CloseTipBTN.interactable = false;
        ShowCanvas();
        // Lets the tip sound play even while AudioListener is paused.
        TipSound.ignoreListenerPause = true;
        TipSound.Play();
        // Enables the close button 0.5 s later; Invoke finds the method by name, so the string
        // must match ActivateCloseTipBTN.
        Invoke("ActivateCloseTipBTN", 0.5f);
    }

    private void ActivateCloseTipBTN()
    {
        CloseTipBTN.interactable = true;
    }

    public void CloseTip()
    {
        Debug.Log("CloseTip");
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HideCanvas();
        // Advances to the next tip, starting a new cycle when one remains, before PauseGameForTip
        // is called again.
        SetTipToShow();        
        GameSceneController.current.PauseGameForTip();                
    }

}

[System.Serializable]
public class internalTipObject
{
    public int Index;
    public Sprite Icon;
    /// <summary>
    /// Game-timer seconds that must pass before this tip is shown; the default is 2.
    /// </summary>
    public float SecondsToShow = 2f;
    public string Text = string.Empty;
}
