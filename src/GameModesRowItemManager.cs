/*
 * Shows a single game-mode row with its name, completion percentage, colour and splash image.
 * Tapping the row opens that mode's home page directly through HomePageController, using the index
 * stored by InitMe.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class GameModesRowItemManager : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI GameModeName;

    [SerializeField]
    private Image UIImage;

    [SerializeField]
    private Image UIImageFill;

    [SerializeField]
    private TextMeshProUGUI CompletitionValue_TMP;

    [SerializeField]
    private TextMeshProUGUI CompletitionLabel_TMP;

    [SerializeField]
    private Image SplashImageContainer;

    private int GameModeIndex;





    public void InitMe(GameModeListItem itemData)
    {

        GameModeIndex = itemData.GameModeIndex;
        GameModeName.text = itemData.GameModeName;
        // GameModeCompleted is treated as a fraction, so 0.75 displays "75%". No format is given,
        // so a value like 0.333 can show decimals such as "33.3%".
        CompletitionValue_TMP.text = (100f * itemData.GameModeCompleted).ToString()+"%";
        CompletitionLabel_TMP.text = "COMPLETED";
        UIImage.color = itemData.GameModeColor;

        UIImageFill.color = itemData.GameModeColor;

        SplashImageContainer.sprite = itemData.GameModeSplashImage;


    }

    public void GoToGameMode_BTN()
    {
        Debug.Log("GameModesRowItemManager GoToGameMode_BTN:"+ GameModeIndex);

        HomePageController.current.OpenGameModeHomePage(GameModeIndex);
        
    }
}
