/*
 * Builds and drives the accordion list of game modes. Each opening clears the scroll content and
 * the rules. It then creates a header and info-panel pair for every GameModeListItem, each pair
 * kept at the same index in two parallel lists, and adds a trailing extra item at the end.
 * SelectedGameModeIndex is the shared state, with -1 meaning nothing is selected. Headers set it
 * through SelectGameMode, and the info-panel buttons rely on it when forwarding to
 * HomePageController. Selecting a mode closes every panel, opens the chosen one, loads its rules
 * and scrolls to its header after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;    //Localization
using DG.Tweening;

public class GameModesListCanvasManager : MonoBehaviour
{

    [SerializeField]
    private GameObject mCanvas;



    [SerializeField]
    private TextMeshProUGUI PageTitle_TMP;

    [SerializeField]
    private TextMeshProUGUI TotalLevels_TMP;

    [SerializeField]
    private TextMeshProUGUI TotalStars_TMP;


    [SerializeField]
    private Transform GameModesContainerTransform;

    [SerializeField]
    private GameObject GameModeRowPrefab;

    [SerializeField]
    private GameObject AndMoreComingGO;

    [SerializeField]
    private AudioSource GameModeSelectSound;

    private List<GameModeListItem> GameModesListItemsList;


    [SerializeField]
    private GameModeRulesListPrefabManager mGameModeRulesListPrefabManager;


    [SerializeField]
    private Image RulesPanelBG;

    private Color RulesPanelBGColor;

    [SerializeField]
    private Color RulesPanelBGColor_Disabled;



    [SerializeField] private Transform AccordionContainerTransform;

    [SerializeField] private Transform ScrollingContentTransform;

    [SerializeField] private GameObject AccordionHeaderPrefab;

    [SerializeField] private GameObject AccordionInfoPanelPrefab;



    private List<AccordionItemHeaderPrefabManager> AccordionHeadersList;
    private List<AccordionItemContentPrefabManager> AccordionPanelsList;


    private int SelectedGameModeIndex;



    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private RectTransform contentPanel;



    void Awake()
    {
        // Captures the inspector colour so SelectGameMode can restore it after ClearRules switches
        // to the disabled colour.
        RulesPanelBGColor = RulesPanelBG.color;
    }

    public void ShowCanvas()
    {
        InitGameModesCanvas();

        mCanvas.SetActive(true);
    }

    public void HideCanvas()
    {
        mCanvas.SetActive(false);
    }


    private void InitGameModesCanvas()
    {
        // Fresh lists on every opening; the old header and panel objects are destroyed by ClearAll
        // along with the rest of the scroll content.
        AccordionHeadersList = new List<AccordionItemHeaderPrefabManager>();
        AccordionPanelsList = new List<AccordionItemContentPrefabManager>();

        ClearAll();
        SelectedGameModeIndex = -1;
        

        DrawGameModesItems();

    }



    public void SelectGameMode(int index)
    {
        Debug.Log("SelectGameMode index:" + index);


        // Closing everything first leaves at most one panel open, or none when the selection is
        // toggled off.
        CloseInfoPanels();

        // The pitch is picked in the range 0.9 to 1.1, so repeated taps sound slightly different.
        GameModeSelectSound.pitch = Random.Range(0.9f, 1.1f);
        GameModeSelectSound.Play();

        // Tapping the header that is already selected toggles it off: the selection goes back to
        // -1, the rules are cleared and the list scrolls to the top.
        if (SelectedGameModeIndex == index)
        {
            SelectedGameModeIndex = -1;
            ClearRules();

            GoToTop_BTN();

            return;
        }

        SelectedGameModeIndex = index;

        

        OpenInfoPanelByIndex(SelectedGameModeIndex);

        mGameModeRulesListPrefabManager.SetRulesByGameModeIndex(index);

        RulesPanelBG.color = RulesPanelBGColor;

        // The 0.25 s delay matches the panel tween length, so the snap reads the header position
        // after the panels have finished resizing.
        Invoke("DelayedSnapToSelectedMode", 0.25f);

    }


    private void DelayedSnapToSelectedMode()
    {
        // If the selection was toggled back to -1 before this delayed call runs, the list indexer
        // throws; the exception is caught and logged only in non-release builds.
        try
        {
            SnapTo(AccordionHeadersList[SelectedGameModeIndex].gameObject.GetComponent<RectTransform>());
        }
        catch
        {
            if (!m_AppController.current.isReleaseVersion)
            {
                Debug.LogError("Error in DelayedSnapToSelectedMode!");
            }
        }
    }

    private void CloseInfoPanels()
    {

        foreach (AccordionItemContentPrefabManager mAccordionItemContentPrefabManager in AccordionPanelsList)
        {
            mAccordionItemContentPrefabManager.ClosePanel();
        }
    }

   

    private void OpenInfoPanelByIndex(int index)
    {
        // Relies on the panel list sharing indices with the game-mode data; the index must be
        // within range.
        AccordionPanelsList[index].OpenPanel();
    }

    private void ClearAll()
    {
        ClearRules();
        ClearScrollingContents();
    }

    private void ClearScrollingContents()
    {

        foreach (Transform child in ScrollingContentTransform) { Destroy(child.gameObject); }

    }

    private void ClearRules()
    {
        mGameModeRulesListPrefabManager.ClearRules();

        RulesPanelBG.color = RulesPanelBGColor_Disabled;
    }

    private void DrawRules()
    {
        ClearRules();
    }

    private void DrawGameModesItems()
    {
        GameModesListItemsList = GameModesDataListManager.current.GetGameModesItemsList();

        GameObject newItem;

        

        for (int x = 0; x < GameModesListItemsList.Count; x++)
        {
            // Each header and its panel are created one after the other under the same parent, so
            // every panel sits directly below its header in sibling order.
            newItem = Instantiate(AccordionHeaderPrefab, ScrollingContentTransform);
            

            AccordionItemHeaderPrefabManager mAccordionItemHeaderPrefabManager = newItem.GetComponent<AccordionItemHeaderPrefabManager>();
            mAccordionItemHeaderPrefabManager.InitMe(GameModesListItemsList[x], this);


            newItem = Instantiate(AccordionInfoPanelPrefab, ScrollingContentTransform);

            AccordionItemContentPrefabManager mAccordionItemContentPrefabManager = newItem.GetComponent<AccordionItemContentPrefabManager>();
            mAccordionItemContentPrefabManager.InitMe(GameModesListItemsList[x], this);


            AccordionHeadersList.Add(mAccordionItemHeaderPrefabManager);
            AccordionPanelsList.Add(mAccordionItemContentPrefabManager);
        }


        // Created after the loop, so it is always the last child of the list.
        Instantiate(AndMoreComingGO, ScrollingContentTransform);

    }

    public void PlayArcade_BTN()
    {
        Debug.Log("PlayArcade_BTN SelectedGameModeIndex:" + SelectedGameModeIndex);

        // Uses the current selection rather than an index passed from the panel; only the selected
        // mode's panel is open, so they refer to the same mode.
        HomePageController.current.PlayArcadeModeByIndex(SelectedGameModeIndex);

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }

    public void PlayNextLevel(int levelToPlay)
    {
        Debug.Log("PlayNextLevel SelectedGameModeIndex:" + SelectedGameModeIndex+ " levelToPlay:"+ levelToPlay);

        HomePageController.current.PlayNextLevel(SelectedGameModeIndex, levelToPlay);

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }



    public void SelectLevelOfSelectedGameMode_BTN()
    {
        Debug.Log("SelectLevelOfSelectedGameMode_BTN SelectedGameModeIndex:" + SelectedGameModeIndex);

        HomePageController.current.OpenGameModeHomePage(SelectedGameModeIndex);

        mSoundsManager.current.PlayAppSound("ElectricClick");

        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
    }


    /// <summary>
    /// Scroll to the target of type RectTransform, must be child of the content of ScrollRext
    /// </summary>
    /// <param name="target"> Target recttransform to scroll to </param>
    void SnapTo(RectTransform target)
    {
        // Forces a layout pass so the positions read below reflect the latest panel sizes.
        Canvas.ForceUpdateCanvases();

        // Both positions are converted into the scroll view's local space, and the target offset
        // becomes the new anchor, less 50 units. For example, if content is at y 0 and the header
        // at y -300, the content tweens to y 250.
        contentPanel.DOAnchorPos((Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
                                        - (Vector2)scrollRect.transform.InverseTransformPoint(target.position) - new Vector2(0f, 50f), 0.35f).SetEase(Ease.InOutCubic);

    }

    /// <summary>
    /// Scroll to the top of the content of ScrollRect
    /// </summary>
    public void GoToTop_BTN()
    {
        
        Canvas.ForceUpdateCanvases();

        // The -50 matches the 50-unit margin used by SnapTo.
        contentPanel.DOAnchorPos(new Vector2(0f, -50f), 0.35f).SetEase(Ease.InOutCubic);

    }



}
