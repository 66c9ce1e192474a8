/*
 * Drives one level button in the level-select grid. It shows the level number, an optional medal
 * icon or a lock, and forwards unlocked presses to HyperLevelSelectCanvasManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HyperLevelIconPrefabManager : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI LevelNumber_TMP;
    [SerializeField] Image MedalContainer;
    [SerializeField] List<Sprite> MedalIconsList;

    [SerializeField] Image Locker;

    int LevelNumber;
    int MedalIndex;
    bool isLocked;

    public void InitMe(int levelNumber, int medalIndex, bool Locked = false)
    {
        LevelNumber = levelNumber;
        MedalIndex = medalIndex;
        isLocked = Locked;

        LevelNumber_TMP.text = LevelNumber.ToString();

        // medalIndex is 1-based into MedalIconsList, and 0 or below means no medal. For example,
        // medalIndex 2 shows the second sprite, at list index 1.
        if (medalIndex > 0)
        {
            MedalContainer.sprite = MedalIconsList[medalIndex-1];
            MedalContainer.enabled = true;
        }
        else
        {
            MedalContainer.enabled = false;
        }

        if (isLocked)
        {
            // A locked icon hides both the number and the medal, whatever medalIndex is.
            LevelNumber_TMP.enabled = false;
            MedalContainer.enabled = false;
            Locker.gameObject.SetActive(true);
        }
        else
        {
            LevelNumber_TMP.enabled = true;
            Locker.gameObject.SetActive(false);
        }

    }

    public void PlayLevel_BTN()
    {
        if (!isLocked)
        {
            // Sends the 1-based level number; PlayLevel converts it to 0-based.
            HyperLevelSelectCanvasManager.current.PlayLevel(LevelNumber);
        }
        else
        {
            Debug.Log("LEVEL IS LOCKED!");
        }
    }
}
