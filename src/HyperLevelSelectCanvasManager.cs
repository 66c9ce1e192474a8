/*
 * Builds and shows the level-select grid for the current game mode. OpenCanvas reads the mode's
 * fixed string ID, rebuilds the icons and enables the Canvas component, which it uses instead of
 * deactivating the GameObject. Selecting an icon calls PlayLevel, which hands a 0-based level to
 * HyperAppController and closes the canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class HyperLevelSelectCanvasManager : MonoBehaviour
{

    public static HyperLevelSelectCanvasManager current;
    public bool isOpen;

    [SerializeField] Canvas mCanvas;
    [SerializeField] GameObject LevelIconPrefab;
    [SerializeField] Transform GridContainerTransform;
    [SerializeField] ContentSizeFitter LevelsGridCSF;

    string GameModeStringID;


    void Awake()
    {
        current = this;
    }
    void Start()
    {
        HideCanvas();
    }

    void InitMe(string GameModeSTR)
    {
        GameModeStringID = GameModeSTR;
        DrawLevelIcons();
    }

    public void OpenCanvas()
    {
        // The mode ID is read again on every open, so the grid always matches the currently
        // selected mode.
        InitMe(GameModeManager.current.CurrentGameMode_SO.GameModeFIXEDStringID);
        ShowCanvas();
    }

    void ShowCanvas()
    {
        mCanvas.enabled = true;
        isOpen = true;
    }

    public void CloseCanvas()
    {
        HideCanvas();
    }

    void HideCanvas()
    {
        mCanvas.enabled = false;
        isOpen = false;
    }


    void DrawLevelIcons()
    {

        ClearLevelsGrid();

        GameObject Icon;
        HyperLevelIconPrefabManager PrefabManager;


        // Builds icons numbered 1 to highest+1, and medals are looked up by the 0-based index.
        // With a highest unlocked level of 4, icons 1 to 5 are playable.
        for (int i = 0; i < HyperAppController.current.GetHighestLevelUnlocked() + 1; i ++)
        {
            Icon = Instantiate(LevelIconPrefab, GridContainerTransform);

            PrefabManager = Icon.GetComponent<HyperLevelIconPrefabManager>();
            PrefabManager.InitMe(i + 1, HyperScoreManager.current.GetLevelMedal(GameModeStringID, i));//level,medalt
        }

        // One locked icon follows, numbered highest+2, which is 6 in the example above.
        Icon = Instantiate(LevelIconPrefab, GridContainerTransform);
        PrefabManager = Icon.GetComponent<HyperLevelIconPrefabManager>();
        PrefabManager.InitMe(HyperAppController.current.GetHighestLevelUnlocked()+2, 0, true);//level,medalt

        // The size fitter is switched on only while the new icons lay out.
        LevelsGridCSF.enabled = true;
        StartCoroutine(CanvasDrawActions());

    }


    IEnumerator CanvasDrawActions()
    {

        // After the frame's layout has run, the fitter is turned off again and the canvases are
        // forced to update.
        yield return new WaitForEndOfFrame();

        LevelsGridCSF.enabled = false;
        Canvas.ForceUpdateCanvases();
        yield return null;
    }

    void ClearLevelsGrid()
    {
        foreach (Transform item in GridContainerTransform)
        {
            // Destroy is deferred by Unity until the end of the frame, so the old icons still
            // exist while the new ones are created.
            Destroy(item.gameObject);
        }
    }

    public void PlayLevel(int levelNumber)
    {
        Debug.Log("PlayLevel BTN pressed");
        // Level numbers on icons are 1-based, while HyperAppController takes a 0-based level.
        HyperAppController.current.SelectManualLevelToPlay(levelNumber-1);
        CloseCanvas();
    }

    public void Close_BTN()
    {
        Debug.Log("Close Level Select BTN pressed");
        CloseCanvas();
    }

    public void GoBack()
    {
        Close_BTN();
    }
}
