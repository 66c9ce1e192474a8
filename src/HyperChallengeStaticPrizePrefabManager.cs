/*
 * One static prize card on the challenge-completed screen. InitMe shows the revive or Resource_0
 * icon, writes the amount as "x" plus the value (5 gives "x5"), and shakes the card. Its collect
 * button hands control back to the HyperChallengeCompletedCanvasManager given in InitMe.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class HyperChallengeStaticPrizePrefabManager : MonoBehaviour
{
    [SerializeField]
    Image Resource_0_Image;

    [SerializeField]
    Image ReviveImage;

    [SerializeField]
    TextMeshProUGUI PrizeLabel_TMP;

    [SerializeField]
    GameObject PrizeContainer;

    [SerializeField]
    Button CollectBTN;

    HyperChallengeCompletedCanvasManager mHyperChallengeCompletedCanvasManager;

    public void InitMe(string prizeType, int prizeValue, HyperChallengeCompletedCanvasManager iHyperChallengeCompletedCanvasManager)
    {
        mHyperChallengeCompletedCanvasManager = iHyperChallengeCompletedCanvasManager;

        CollectBTN.interactable = true;

        // A type other than these two cases leaves both icons as they were.
        switch (prizeType)
        {
            case "Resource_0":
                Resource_0_Image.gameObject.SetActive(true);
                ReviveImage.gameObject.SetActive(false);
            break;
            case "Revive":
                Resource_0_Image.gameObject.SetActive(false);
                ReviveImage.gameObject.SetActive(true);
            break;
        }

        PrizeLabel_TMP.text = "x"+prizeValue.ToString();

        AnimatePrize();
        
    }
    
    void AnimatePrize()
    {
        PrizeContainer.transform.localScale = new Vector3(1f, 1f, 1f);

        PrizeContainer.transform.DOShakePosition(0.9f, new Vector3(15,35,0), 11, 90, false, true);
    }

    public void Collect_BTN()
    {
        // The button is disabled at once, so a second tap cannot call CollectPrize_BTN again and
        // schedule a second close.
        CollectBTN.interactable = false;
        PrizeContainer.transform.DOShakePosition(1.3f, new Vector3(35,35,0), 17, 90, false, true);
        mHyperChallengeCompletedCanvasManager.CollectPrize_BTN();
    }
}
