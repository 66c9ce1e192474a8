/*
 * Builds and shows the avatar selection screen, rebuilding it on every ShowCanvas. The rebuild
 * destroys the old icons and creates one icon per avatar in HyperAvatarManager's list, marking the
 * selected avatar and the locked ones. It then fills the header with progress toward the next
 * rank. Last, a coroutine waits one frame, freezes the grid's size and resets the scroll position.
 * Awake publishes the static current reference and hides the canvas, so the screen stays closed
 * until something calls ShowCanvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;


using I2.Loc;    //Localization

public class AvatarSelectCanvasManager : MonoBehaviour
{

    public static AvatarSelectCanvasManager current;

    private AppStatesManager mAppStatesManager;

    public bool isOpen;


    [SerializeField] private TextMeshProUGUI PageTitle_TMP;

    [SerializeField] private TextMeshProUGUI UnlockedTitle_TMP;

    [SerializeField] private TextMeshProUGUI NextUnlock_TMP;

    [SerializeField] private Slider UnlockSlider;

    [SerializeField]
    private GameObject AvatarIconPrefab;

    [SerializeField]
    private GameObject mCanvas_GO;

    [SerializeField]
    private ContentSizeFitter AvatarGridCSF;

    [SerializeField]
    private Transform AvatarsContainerTransform;

    [SerializeField]
    private RectTransform contentPanel;

    [SerializeField] private UnityEngine.UI.Extensions.UI_ScrollRectOcclusion mUI_ScrollRectOcclusion;


    private int TotalUnlocked;
    private int ScoreForNextUnlock;
    private int CurrentUnlockTotalScore;


    void Awake()
    {
        current = this;
        // Starts hidden, with isOpen false, until ShowCanvas is called.
        HideCanvas();
    }

    void Start()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }


    public void ShowCanvas()
    {
        InitME();
        mCanvas_GO.SetActive(true);
        isOpen = true;
    }

    public void HideCanvas()
    {
        mCanvas_GO.SetActive(false);
        isOpen = false;
    }


    public void GoBack()
    {
        mSoundsManager.current.PlayAppSound("internalBTNBeep");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);

        HideCanvas();

        
        // The in-game avatar is rebuilt only when returning to the game page state, so a new
        // selection shows up there.
        if (mAppStatesManager.currentState == mAppStatesManager.gamePageState)
        {
            MainAvatarController.current.InitAvatar();
        }


        
    }


    private void InitME()
    {
        // DrawAvatarItemPrefabs only adds to this count, so it must be reset here or it would grow
        // with every opening.
        TotalUnlocked = 0;
        ClearAvatars();
        DrawAvatarItemPrefabs();
        UpdateHeader();

        StartCoroutine(CanvasDrawActions());
    }

    private void UpdateHeader()
    {
        ScoreForNextUnlock = PlayerRankingSystemManager.current.GetScoreForNextRank();

        CurrentUnlockTotalScore = PlayerRankingSystemManager.current.GetTotalCurrentRankScore();

        PageTitle_TMP.text = "AVATARS";
        UnlockedTitle_TMP.text = "UNLOCK NEXT:";
        // Shows progress inside the current rank: with a rank total of 500 and 200 still needed,
        // it reads "300/500" followed by a coin sprite tag.
        NextUnlock_TMP.text = (CurrentUnlockTotalScore - ScoreForNextUnlock).ToString()+"/"+ CurrentUnlockTotalScore.ToString()+ "<sprite=\"ColorICON_CoinVAR\" index=0>";

        UnlockSlider.maxValue = CurrentUnlockTotalScore;
        // Uses the same earned amount as the text, so the slider fill matches the numbers shown.
        UnlockSlider.value = (CurrentUnlockTotalScore - ScoreForNextUnlock);

    }


    private void DrawAvatarItemPrefabs()
    {
        GameObject itemPrefab;

        AvatarIconPrefabManager mAvatarIconPrefabManager;

        bool isSelectedAvatar;
        bool isLocked;


        string currentSelectedAvatarStringID = HyperAvatarManager.current.GetSelectedAvatarStringID();

        foreach (HyperAvatarScriptableObject mHyperAvatarScriptableObject in HyperAvatarManager.current.AvatarsList)
        {
            itemPrefab = Instantiate(AvatarIconPrefab, AvatarsContainerTransform);

            mAvatarIconPrefabManager = itemPrefab.GetComponent<AvatarIconPrefabManager>();


            // Selection is compared with the raw AvatarStringID, while the lock check below needs
            // the prefixed absolute ID.
            isSelectedAvatar = (currentSelectedAvatarStringID == mHyperAvatarScriptableObject.AvatarStringID) ? (true) : (false);
            isLocked = !ArcadeLockedContentsManager.current.IsHyperContentUnlocked(HyperAvatarManager.current.BuildAbsoluteAvatarStringID(mHyperAvatarScriptableObject.AvatarStringID), ContentAvailableType.HyperAvatar);

            if (!isLocked)
            {
                // Counts unlocked avatars during this rebuild.
                TotalUnlocked++;
            }

            mAvatarIconPrefabManager.InitME(mHyperAvatarScriptableObject.AvatarStringID, mHyperAvatarScriptableObject.AvatarIcon, isSelectedAvatar, isLocked, mHyperAvatarScriptableObject.isSpecial, mHyperAvatarScriptableObject.AvatarTint_A);

        }


        // The fitter is turned on so the grid resizes to the new icons; CanvasDrawActions turns it
        // off again after layout.
        AvatarGridCSF.enabled = true;
    }


    IEnumerator CanvasDrawActions()
    {

        // Waiting to the end of the frame lets layout size the grid before the fitter is disabled.
        yield return new WaitForEndOfFrame();

        AvatarGridCSF.enabled = false;


        Canvas.ForceUpdateCanvases();

        // A zero-duration tween snaps the content back to anchor (0, 0), so each opening starts at
        // the top.
        contentPanel.DOAnchorPos(new Vector2(0f, 0f), 0f);

        yield return null;
    }




    private void ClearAvatars()
    {

        // Destroy is deferred to the end of the frame, so the old icons still exist while the new
        // ones are being added in the same call.
        foreach (Transform child in AvatarsContainerTransform) { Destroy(child.gameObject); }

    }



    public void Close_BTN()
    {
        HideCanvas();
    }






}
