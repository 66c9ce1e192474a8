/*
 * Builds the level-select page for the game mode chosen in the app state. On Awake it registers
 * itself as the static instance, looks up the mode's data asset by the index stored in
 * gamePageState and titles the page. It then clears the three difficulty containers and fills the
 * easy one with level buttons whose status comes from saved Normal-mode scores. Button handlers
 * write the chosen mode, difficulty group and level number into gamePageState before asking the
 * app controller to switch page. The navigation handlers tween the scroll content with DOTween to
 * a group label or back to the top.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class GameModeLevelSelectCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake so other components can reach the live page; a later instance
    /// overwrites it.
    /// </summary>
    public static GameModeLevelSelectCanvasManager current;

    private AppStatesManager mAppStatesManager;

    [SerializeField]
    private TextMeshProUGUI PageTitle_TMP,
        GameModeRecordBolts_TMP,
        GameModeSummaryLevels_TMP,
        GameModeSummaryStars_TMP,
        LevelGroupEASYLabel_TMP,
        LevelGroupMEDIUMLabel_TMP,
        LevelGroupHARDLabel_TMP;

    [SerializeField]
    private Transform LevelsGroupContainer_EASY,
        LevelsGroupContainer_MEDIUM,
        LevelsGroupContainer_HARD;

    [SerializeField]
    private GameObject LevelItemPrefab;

    [SerializeField]
    private UI_ScrollRectOcclusion mUI_ScrollRectOcclusion;

    /// <summary>
    /// Resolved in InitME; every draw method reads its level lists and fixed string ID, so it must
    /// be set before any of them runs.
    /// </summary>
    private GameModeContainer_SO currentGameMode_SO;

    /// <summary>
    /// Only takes effect in a non-release build, where it makes every easy level playable
    /// regardless of score.
    /// </summary>
    [SerializeField]
    private bool DEBUG_SHOWALLLEVELS;

    private void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();

        InitME();
    }

    /// <summary>
    /// Needs mAppStatesManager from Awake. It clears before drawing so only the freshly built
    /// buttons end up in the containers.
    /// </summary>
    private void InitME()
    {
        currentGameMode_SO = GameModesDataListManager.current.GetGameModeSO(mAppStatesManager.gamePageState.GameModeIndex);

        PageTitle_TMP.text = currentGameMode_SO.GameModeName;

        ClearLevelGroups();
        DrawEasyLevelsGroup();
    }

    private void DrawSummaryInfos()
    {
        PageTitle_TMP.text = currentGameMode_SO.GameModeName;
        //solo arcade
        ActualScore arcadeRecordBolts = ArcadeScoreManager.current.GetHighScore(currentGameMode_SO.GameModeFIXEDStringID, GameMode.Endless);
        // A null record, meaning no Endless high score is saved under the mode's fixed ID, shows
        // as 0.
        GameModeRecordBolts_TMP.text = (arcadeRecordBolts != null ? arcadeRecordBolts.score : 0).ToString();

        //LEVEL SCORES
        GameModeSummaryLevels_TMP.text = "1/99";
        GameModeSummaryStars_TMP.text = "21/300";
    }

    private void DrawEasyLevelsGroup()
    {
        GameObject thisButton;
        LevelItemPrefabManager lipm;

        var LevelsEasyDifficultyScore = ArcadeScoreManager.current.GetAllLevelsWithScoreInAGameMode(currentGameMode_SO.GameModeFIXEDStringID, GameMode.Normal);

        // The count of scored Normal-mode levels is read as how far the player has got, and entry
        // i is taken to hold level i's score. Levels below count-1 are completed, the last scored
        // one is completed or replayable depending on percentComplete, and the next one opens only
        // if that last one reached 100.
        int HighestCompletedLevel = LevelsEasyDifficultyScore.Count;

        // Buttons are drawn in order and the loop stops after the first Locked one, so at most one
        // locked button follows the open ones. Example: three scores with the third at 100 give
        // Completed, Completed, Completed, NotCompleted, Locked; with the third at 60 they give
        // Completed, Completed, NotCompleted, Locked.
        for (int i = 0; i < currentGameMode_SO.Levels_EASY_LevelsList.Count; i++)
        {
            thisButton = Instantiate(LevelItemPrefab, LevelsGroupContainer_EASY);
            lipm = thisButton.GetComponent<LevelItemPrefabManager>();

            //override all other levels status while dev:
            if (DEBUG_SHOWALLLEVELS && !m_AppController.current.isReleaseVersion)
            {
                // With the debug flag in a non-release build, every easy level is drawn playable
                // with no stars and the score rules below are skipped.
                Debug.Log("DrawEasyLevelsGroup NO SCORE");
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.NotCompleted, 0);
                continue;
            }

            //always open Level 0
            if (i == 0 && HighestCompletedLevel == 0)
            {
                Debug.Log("DrawEasyLevelsGroup NO SCORE");
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.NotCompleted, 0);
                continue;
            }

            //IF NO SCORES AT ALL
            if (HighestCompletedLevel == 0)
            {
                // Reached only for i of 1 or more with no scores, since level 0 was handled above.
                // A fresh save therefore shows one open level and one locked level.
                Debug.Log("DrawEasyLevelsGroup NO SCORE i:" + i);
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Locked, 0);
                break;
            }

            //Levels COMPLETED
            if (i < HighestCompletedLevel - 1) //LEVEL COMPLETED
            {
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Completed, LevelsEasyDifficultyScore[i].levelStars);
                continue;
            }

            if (i == HighestCompletedLevel - 1) //se sono alla fine degli scores
            {
                //AND LEVEL COMPLETED
                if (LevelsEasyDifficultyScore[i].percentComplete == 100) //utilizza 100 come % di default per il livello completato
                {
                    lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Completed, LevelsEasyDifficultyScore[i].levelStars);
                    continue;
                }

                //AND LEVEL NOT COMPLETED
                else //se l'utimo livello in fila non ha il 100%, deve essere replayabile anche dopo..
                {
                    lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.NotCompleted, 0);
                    continue;
                }
            }

            //Levels UNLOCKED
            if (i == HighestCompletedLevel && LevelsEasyDifficultyScore[i - 1].percentComplete == 100) //utilizza 100 come % di default per il livello completato
            {
                // Here i equals the score count, which is nonzero because the zero case has
                // already broken out, so i - 1 safely indexes the last scored level.
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.NotCompleted, 0);
                continue;
            }

            //LEVELS LOCKED
            else //if completed < 100% or @level =<I
            {
                lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Locked, 0);
                break;
            }
        }
    }

    //DEPRECATED.. OLD
    private void DrawLevelGroups()
    {
        // Fills all three containers with fixed statuses regardless of scores: easy entries
        // NotCompleted, medium Completed with 3 stars, hard Locked, each tagged with the Easy
        // group.
        GameObject thisButton;
        LevelItemPrefabManager lipm;

        for (int i = 0; i < currentGameMode_SO.Levels_EASY_LevelsList.Count; i++)
        {
            thisButton = Instantiate(LevelItemPrefab, LevelsGroupContainer_EASY);
            lipm = thisButton.GetComponent<LevelItemPrefabManager>();
            lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.NotCompleted, 0);
        }

        for (int i = 0; i < currentGameMode_SO.Levels_MID_LevelsList.Count; i++)
        {
            thisButton = Instantiate(LevelItemPrefab, LevelsGroupContainer_MEDIUM);
            lipm = thisButton.GetComponent<LevelItemPrefabManager>();
            lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Completed, 3);
        }

        for (int i = 0; i < currentGameMode_SO.Levels_HARD_LevelsList.Count; i++)
        {
            thisButton = Instantiate(LevelItemPrefab, LevelsGroupContainer_HARD);
            lipm = thisButton.GetComponent<LevelItemPrefabManager>();
            lipm.InitME(i, LevelsDifficultyGroup.Easy, LevelItemStatus.Locked, 0);
        }
    }

    /// <summary>
    /// Destroys every child of the three containers; Unity defers the removal to the end of the
    /// frame, so the old children still exist during the current frame.
    /// </summary>
    private void ClearLevelGroups()
    {
        foreach (Transform child in LevelsGroupContainer_EASY)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in LevelsGroupContainer_MEDIUM)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in LevelsGroupContainer_HARD)
        { 
            Destroy(child.gameObject);
        }
    }

    System.Collections.IEnumerator InitScrollRectOcclusion()
    {
        // Waiting for the end of the frame lets this frame's UI layout finish before the occlusion
        // component is enabled and initialized.
        yield return new WaitForEndOfFrame();
        mUI_ScrollRectOcclusion.enabled = true;
        mUI_ScrollRectOcclusion.Init();
    }

    //----BTN METHODS
    public void Close_BTN()
    {
        // Passes the type name of mainPageState as the page to open.
        m_AppController.current.BTN_MainMenu(mAppStatesManager.mainPageState.GetType().ToString());
    }

    //per ora passo in play scene:
    public void PlayArcadeMode_BTN()
    {
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Endless;
        m_AppController.current.BTN_MainMenu(nameof(GamePageState));
    }

    //per ora passo in play scene:
    public void PlayLevel(int levelNumber, LevelsDifficultyGroup levelDifficultyGroup)
    {
        // Normal mode marks level play, as opposed to the Endless mode set by the arcade button.
        mAppStatesManager.gamePageState.CurrentGameMode = GameMode.Normal;
        mAppStatesManager.gamePageState.LevelsGroup = levelDifficultyGroup;
        mAppStatesManager.gamePageState.ActualLevelNumber = levelNumber;
        m_AppController.current.BTN_MainMenu(nameof(GamePageState));
    }

    //----NAVIGATION TO LEVEL GROUPS
    [SerializeField]
    private ScrollRect scrollRect;  //Gets the scrollRect Component attached to the ScrollView
    [SerializeField]
    private RectTransform contentPanel; //Gets the content panel in the scroll view

    public void GoToEASYGroup_BTN()
    {
        SnapTo(LevelGroupEASYLabel_TMP.rectTransform);
    }

    public void GoToMEDIUMGroup_BTN()
    {
        SnapTo(LevelGroupMEDIUMLabel_TMP.rectTransform);
    }

    public void GoToHardGroup_BTN()
    {
        SnapTo(LevelGroupHARDLabel_TMP.rectTransform);
    }

    void SnapTo(RectTransform target)
    {
        // Forces a layout pass so the target and content positions read below reflect pending
        // layout changes.
        Canvas.ForceUpdateCanvases();

        // Both points are converted into scrollRect's local space. Their difference is how far the
        // content must move to bring the target to the content's pivot, and 350 is then taken off
        // y. Example: content at y 200 and target at y -800 give 1000 - 350 = 650, tweened over
        // 0.7 s.
        contentPanel.DOAnchorPos(
        (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
        - (Vector2)scrollRect.transform.InverseTransformPoint(target.position) - new Vector2(0f, 350), 0.7f)
        .SetEase(Ease.InOutCubic);
    }

    public void GoToTop_BTN()
    {
        Canvas.ForceUpdateCanvases();

        contentPanel.DOAnchorPos(new Vector2(0, 0), 0.7f)
       .SetEase(Ease.InOutCubic);
    }
}
