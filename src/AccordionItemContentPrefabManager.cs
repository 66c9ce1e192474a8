/*
 * Fills one expandable info panel of the game-mode accordion from a GameModeListItem and animates
 * its height open or closed with DOTween. InitMe must run before any button handler, because it
 * stores the list manager that every handler forwards to. It also starts the panel collapsed at
 * zero height. OpenPanel and ClosePanel share one tween field, so each new animation replaces the
 * one still running.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;


public class AccordionItemContentPrefabManager : MonoBehaviour
{

    private GameModesListCanvasManager mGameModesListCanvasManager;

    [SerializeField]
    private RectTransform InfoPanelRectTransform;

    [SerializeField]
    private TextMeshProUGUI ArcadeRecord_TMP;

    [SerializeField]
    private TextMeshProUGUI NextLevelLabel_TMP;

    [SerializeField]
    private TextMeshProUGUI NextLevelPercentCompletedLabel_TMP;

    [SerializeField]
    private TextMeshProUGUI SliderLabel_TMP;

    [SerializeField]
    private Slider StarsSlider;

    [SerializeField]
    private Button SelectLevelButton;

    [SerializeField]
    private Image SeparatorImage;


    /// <summary>
    /// Height the panel grows to when opened; closing always tweens the height back to 0.
    /// </summary>
    private float PanelHeight = 940f;

    private Tween PanelTween;



    public int NextLevelToPlay;

    



    public void InitMe(GameModeListItem itemData, GameModesListCanvasManager currentGameModesListCanvasManager)
    {

        mGameModesListCanvasManager = currentGameModesListCanvasManager;

        NextLevelToPlay = itemData.NextLevelToPlay;
        
        ArcadeRecord_TMP.text = "HIGHSCORE: " + itemData.EndlessBestScore.ToString();

        // NextLevelToPlay is zero-based, so the label shows one more: a value of 0 displays "LEVEL
        // 1".
        NextLevelLabel_TMP.text = "LEVEL " + (itemData.NextLevelToPlay + 1).ToString();

        NextLevelPercentCompletedLabel_TMP.text = itemData.NextLevelToPlayPrecentCompleted.ToString("F0") + "% COMPLETED";

        // Each level can give three stars, so a mode with 10 levels and 12 stars shows "12 of 30".
        SliderLabel_TMP.text = itemData.GameModeStarsGained.ToString()+" of "+(itemData.GameModeTotalLevels*3).ToString();

        StarsSlider.maxValue = (itemData.GameModeTotalLevels * 3);
        StarsSlider.value = itemData.GameModeStarsGained;

        SeparatorImage.color = itemData.GameModeColor;


        // Only the height is zeroed and the width is kept, so the panel starts closed until
        // OpenPanel runs.
        InfoPanelRectTransform.sizeDelta = new Vector2(InfoPanelRectTransform.sizeDelta.x, 0f);
    }

    public void OpenPanel()
    {
        // Kill(false) stops the running tween without jumping it to its end, so reversing
        // mid-animation continues from the current height.
        PanelTween.Kill(false);
        PanelTween = InfoPanelRectTransform.DOSizeDelta(new Vector2(InfoPanelRectTransform.sizeDelta.x, PanelHeight), 0.25f).SetEase(Ease.OutCubic);
    }

    public void ClosePanel()
    {
        PanelTween.Kill(false);
        PanelTween = InfoPanelRectTransform.DOSizeDelta(new Vector2(InfoPanelRectTransform.sizeDelta.x, 0f), 0.25f).SetEase(Ease.InQuad);
    }

    public void SelectLevel_BTN()
    {
        mGameModesListCanvasManager.SelectLevelOfSelectedGameMode_BTN();
    }

    public void PlayArcade_BTN()
    {
        mGameModesListCanvasManager.PlayArcade_BTN();
    }


    public void PlayNextLevel_BTN()
    {
        // Sends this panel's stored level index; the game mode itself comes from the list
        // manager's current selection.
        mGameModesListCanvasManager.PlayNextLevel(NextLevelToPlay);
    }
}
