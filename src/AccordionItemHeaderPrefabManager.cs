/*
 * Shows the header row of one game mode and reports taps to the list manager by that mode's index.
 * InitMe must run before the button is used, since it stores both the manager and the index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;


public class AccordionItemHeaderPrefabManager : MonoBehaviour
{

    private GameModesListCanvasManager mGameModesListCanvasManager;

    [SerializeField]
    private TextMeshProUGUI GameModeName;

    [SerializeField]
    private Image UIImageFill;

    [SerializeField]
    private Image SplashImageContainer;

    private int GameModeIndex;



    public void InitMe(GameModeListItem itemData, GameModesListCanvasManager currentGameModesListCanvasManager)
    {
        mGameModesListCanvasManager = currentGameModesListCanvasManager;

        GameModeIndex = itemData.GameModeIndex;
        GameModeName.text = itemData.GameModeName;
        UIImageFill.color = itemData.GameModeColor;

        SplashImageContainer.sprite = itemData.GameModeSplashImage;
    }

    public void SelectGameMode_BTN()
    {
        Debug.Log("AccordionItemHeaderPrefabManager SelectGameMode_BTN:" + GameModeIndex);
        // The manager toggles on this index: tapping the header that is already selected closes
        // its panel instead of reopening it.
        mGameModesListCanvasManager.SelectGameMode(GameModeIndex);
    }
}
