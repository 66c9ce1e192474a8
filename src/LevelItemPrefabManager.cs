/*
 * Sets up one level-select button from a level index, difficulty group, status and star count,
 * then forwards taps to the level-select canvas. InitME must be called first. It stores the values
 * that HitLevel_BTN later reads, sets the button color and lock icon by status, and picks the star
 * sprite through DrawStars. Only Completed and NotCompleted levels start play on tap, with a click
 * sound and haptic feedback. Other statuses ignore the tap.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelItemPrefabManager : MonoBehaviour
{
    [SerializeField]
    private Color LevelCompletedColor, LevelNotCompletedColor, LevelUnlockableColor, LevelLockedColor;
    [SerializeField]
    private TextMeshProUGUI LevelNumberLabel_TMP;
    [SerializeField]
    private UnityEngine.UI.Image ButtonImage;
    [SerializeField]
    private Sprite Stars_1, Stars_2, Stars_3;
    [SerializeField]
    private Image StarsContainerImage;
    [SerializeField]
    private GameObject LockerIcon;


    /// <summary>
    /// LevelNumber is zero-based: the label shows it plus one, while PlayLevel receives it
    /// unchanged.
    /// </summary>
    private int LevelNumber, StarsGained;
    private LevelItemStatus ItemStatus;
    private LevelsDifficultyGroup LevelsGroup;

    public void InitME(int levelNumber, LevelsDifficultyGroup levelsGroup, LevelItemStatus status, int stars)
    {
        LevelNumber = levelNumber;
        LevelsGroup = levelsGroup;
        StarsGained = stars;
        ItemStatus = status;

        // Example: levelNumber 0 displays "1" on the button.
        LevelNumberLabel_TMP.text = (LevelNumber + 1).ToString();

        switch (ItemStatus)
        {
            case LevelItemStatus.Completed:
                ButtonImage.color = LevelCompletedColor;
                LockerIcon.SetActive(false);
                break;
            case LevelItemStatus.NotCompleted:
                ButtonImage.color = LevelNotCompletedColor;
                LockerIcon.SetActive(false);
                break;
            case LevelItemStatus.Unlockable:
                ButtonImage.color = LevelUnlockableColor;
                LockerIcon.SetActive(false);
                break;
            case LevelItemStatus.Locked:
                ButtonImage.color = LevelLockedColor;
                // Only the Locked case changes the label's active state, so the lock icon takes
                // the place of the number.
                LevelNumberLabel_TMP.gameObject.SetActive(false);
                LockerIcon.SetActive(true);
                break;
        }


        DrawStars();
    }

    public void HitLevel_BTN()
    {
        // Unlockable and Locked have empty cases, so tapping those buttons plays no level, sound
        // or haptic.
        switch (ItemStatus)
        {
            case LevelItemStatus.Completed:
                //open this level now!                
                GameModeLevelSelectCanvasManager.current.PlayLevel(LevelNumber, LevelsGroup);
                mSoundsManager.current.PlayAppSound("ElectricClick");
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

                break;
            case LevelItemStatus.NotCompleted:
                //open this level now!                
                GameModeLevelSelectCanvasManager.current.PlayLevel(LevelNumber, LevelsGroup);
                mSoundsManager.current.PlayAppSound("ElectricClick");
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);

                break;
            case LevelItemStatus.Unlockable:
                break;
            case LevelItemStatus.Locked:
                break;
        }
    }


    private void DrawStars()
    {
        // Any count outside 1 to 3, negative or above 3, hides the star image the same way 0 does.
        // Example: 2 shows Stars_2, while 5 hides the container.
        switch (StarsGained)
        {
            case 0:
                //NO stars
                StarsContainerImage.gameObject.SetActive(false);
                break;
            case 1:
                //one star
                StarsContainerImage.sprite = Stars_1;
                // Activating after swapping the sprite shows the container again even if an
                // earlier call had hidden it.
                StarsContainerImage.gameObject.SetActive(true);
                break;
            case 2:
                //two stars
                StarsContainerImage.sprite = Stars_2;
                StarsContainerImage.gameObject.SetActive(true);
                break;
            case 3:
                //three stars
                StarsContainerImage.sprite = Stars_3;
                StarsContainerImage.gameObject.SetActive(true);
                break;
            default:
                //NO stars
                StarsContainerImage.gameObject.SetActive(false);
                break;
        }
    }
}
