/*
 * Runs the challenge-completed screen that leads into the endless game over window. OpenCanvas
 * activates the container and reads the finished challenge's asset and status. A coroutine then
 * plays the sound and title punches, adds the challenge row, and after a pause adds one prize. The
 * screen ends in one of two ways: a static prize's collect button calls CollectPrize_BTN, or
 * SpinnerFinishedGeneralEvent fires. Both close the canvas after a delay and show the game over
 * window.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class HyperChallengeCompletedCanvasManager : MonoBehaviour
{
    [SerializeField]
    EndlessGameOverCanvasManager mEndlessGameOverCanvasManager;

    [SerializeField]
    GameObject ChallengeCompletedCanvasContainer;

    [SerializeField]
    Transform ScrollingContentContainer;

    [SerializeField]
    GameObject ChallengeCompletedSliderPrefab;

    [SerializeField]
    GameObject StaticPrizePrefab;

    [SerializeField]
    GameObject PrizeSpinnerPrefab;

    HyperChallengeInfo ChallengeInfo;

    HyperChallengeScriptableObject completedChallenge_SO;

    [SerializeField]
    AudioSource ChallengeCompletedSound;

    [SerializeField]
    AudioSource ChallengePrizeSound;

    [SerializeField]
    TextMeshProUGUI ChallengeComplete_Title_TMP;

    [SerializeField]
    TextMeshProUGUI ChallengeComplete_SubTitle_TMP;

    private void OnEnable()
    {
        // The event is static, so the handler is added only while this component is enabled and
        // removed in OnDisable. Otherwise the event would keep calling a disabled or destroyed
        // manager.
        PrizeSpinnerGeneralManager.SpinnerFinishedGeneralEvent += PrizeSpinnerHasCompletedCallBack;
    }

    private void OnDisable()
    {
        PrizeSpinnerGeneralManager.SpinnerFinishedGeneralEvent -= PrizeSpinnerHasCompletedCallBack;
    }

    private void Awake()
    {
        HideCanvas();
        ClearScrollingContent();
    }

    void InitMe()
    {
        // Both values are read before NotifyChallengeCompleted is called, so the row and the prize
        // use what the manager returned before it was notified.
        completedChallenge_SO = HyperChallengeSystemGeneralManager.current.GetCurrentChallengeSO();

        ChallengeInfo = HyperChallengeSystemGeneralManager.current.GetChallengeStatusInfo();
         HyperChallengeSystemGeneralManager.current.NotifyChallengeCompleted();

        StartCoroutine(ChallengeCompletedActions());
    }

    private IEnumerator ChallengeCompletedActions()
    {
        // Timeline from opening: sound and title punch at 0 s, subtitle at 0.25 s, row at 0.5 s
        // (its slider fills over the next second), then prize and prize sound at about 2.6 s.
        ClearScrollingContent();

        ChallengeCompletedSound.pitch = Random.Range(0.9f, 1.1f);
        ChallengeCompletedSound.Play();

        ChallengeComplete_Title_TMP.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.35f, 10, 1f);

        yield return new WaitForSeconds(0.25f);

        ChallengeComplete_SubTitle_TMP.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.35f, 10, 1f);

        yield return new WaitForSeconds(0.25f);

        ShowChallengeRow();

        yield return new WaitForSeconds(2.1f);

        EvaluateAndShowPize();

        ChallengePrizeSound.pitch = Random.Range(0.9f, 1.1f);
        ChallengePrizeSound.Play();

        yield return null;
    }

    void ShowChallengeRow()
    {
        GameObject ActiveChallengeRow = Instantiate(ChallengeCompletedSliderPrefab, ScrollingContentContainer);
        ChallengeRow_PrefabManager CRPM = ActiveChallengeRow.GetComponent<ChallengeRow_PrefabManager>();
        CRPM.InitME(ChallengeInfo);
    }

    /// <summary>
    /// Only one prize is added, checked in the order revive, Resource_0, spinner. If none of the
    /// three flags is set, nothing is added.
    /// </summary>
    void EvaluateAndShowPize()
    {
        if(completedChallenge_SO.GiveRevive)
        {
            GameObject PrizeRevive = Instantiate(StaticPrizePrefab, ScrollingContentContainer);

            HyperChallengeStaticPrizePrefabManager HCSPM = PrizeRevive.GetComponent<HyperChallengeStaticPrizePrefabManager>();

            HCSPM.InitMe("Revive",completedChallenge_SO.RevivesToGive, this);
        }
        else if(completedChallenge_SO.GiveResource_0)
        {
            GameObject PrizeResource_0 = Instantiate(StaticPrizePrefab, ScrollingContentContainer);

            HyperChallengeStaticPrizePrefabManager HCSPM = PrizeResource_0.GetComponent<HyperChallengeStaticPrizePrefabManager>();

            HCSPM.InitMe("Resource_0",completedChallenge_SO.Resource_0ToGive, this);
        }
        else if(completedChallenge_SO.GivePrizeSpinner)
        {
            GameObject PrizeSpinner = Instantiate(PrizeSpinnerPrefab, ScrollingContentContainer);
            PrizeSpinnerPrefabManager PSPM = PrizeSpinner.GetComponent<PrizeSpinnerPrefabManager>();

            PSPM.InitMe(PrizeSpinnerContext.ChallengePrize, true);
        }
    }

    void ClearScrollingContent()
    {
        foreach (Transform child in ScrollingContentContainer) 
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void OpenCanvas()
    {
        ChallengeCompletedCanvasContainer.SetActive(true);
        InitMe();
        
    }

    public void CloseCanvas()
    {
        HideCanvas();
    }

    void HideCanvas()
    {
        ChallengeCompletedCanvasContainer.SetActive(false);
    }

    /// <summary>
    /// The canvas is hidden before the game over window is shown, so the two are never visible
    /// together.
    /// </summary>
    void CompleteChallengeAndOpenGameOver()
    {
        Debug.Log("CompleteChallengeAndOpenGameOver CALLED");
        CloseCanvas();
       mEndlessGameOverCanvasManager.ShowGameOverWindow();
    }

    public void CollectPrize_BTN()
    {
         // Revive before resource, as in EvaluateAndShowPize, so the prize animated is the one shown.
         if(completedChallenge_SO.GiveResource_0 && !completedChallenge_SO.GiveRevive)
        {
            //Anim:
            DynamicCanvasSystemManager.current.FireAnimate_Add_Resource_0_Event(completedChallenge_SO.Resource_0ToGive, 1.1f);
        }
        else if(completedChallenge_SO.GiveRevive)
        {
            //Anim:
             DynamicCanvasSystemManager.current.FireAnimate_Add_Revive_Event(completedChallenge_SO.RevivesToGive, 0.7f);
        }

        // Invoke finds the method by its name, so renaming CompleteChallengeAndOpenGameOver would
        // quietly stop the canvas from closing. The 1.1 s delay matches the resource animation
        // time passed above.
        Invoke("CompleteChallengeAndOpenGameOver", 1.1f);
    }

    public void PrizeSpinnerHasCompletedCallBack()
    {
        Invoke("CompleteChallengeAndOpenGameOver", 1f);
    }
}
