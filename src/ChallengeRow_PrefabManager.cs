/*
 * Fills one challenge row from a HyperChallengeInfo and animates it. The texts are set at once and
 * the slider starts at zero. After a short pause the slider tweens to the progress fraction, and a
 * completed challenge then gets a punch on its description and a coin sound. InitME only starts
 * the coroutine, and disabling the row stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengeRow_PrefabManager : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI ChallengeDescription;

    [SerializeField]
    TextMeshProUGUI ChallengeSubTitle;

    [SerializeField]
    TextMeshProUGUI GameModeText;

    [SerializeField]
    TextMeshProUGUI ProgressText;

    [SerializeField]
    TextMeshProUGUI PrizeText;

    [SerializeField]
    Slider ProgressSlider;

    public void InitME(HyperChallengeInfo CurrentChallengeInfoStatus)
    {
        StartCoroutine(ShowRowActions(CurrentChallengeInfoStatus));
    }

    IEnumerator ShowRowActions(HyperChallengeInfo CurrentChallengeInfoStatus)
    {
        ChallengeDescription.text = CurrentChallengeInfoStatus.ChallengeMission;
        ChallengeSubTitle.text = CurrentChallengeInfoStatus.ChallengeMissionSubtitle;
        ChallengeDescription.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        GameModeText.text = string.Empty;
        ProgressText.text = CurrentChallengeInfoStatus.CurrentSliderValue.ToString() + " of "+CurrentChallengeInfoStatus.TotalSliderValue.ToString();
        PrizeText.text = string.Empty;
        ProgressSlider.value = 0;


        // The target fraction is current over total, so 3 of 10 gives 0.3. A completed challenge
        // is forced to total, so the slider ends full even if the text shows a lower count.
        float SliderFinishValue = CurrentChallengeInfoStatus.CurrentSliderValue;

        if(CurrentChallengeInfoStatus.isCompleted)
        {
            SliderFinishValue = CurrentChallengeInfoStatus.TotalSliderValue;
        }

        yield return new WaitForSeconds(0.35f);

        DOTween.To(()=> ProgressSlider.value, x=> ProgressSlider.value = x, (SliderFinishValue/CurrentChallengeInfoStatus.TotalSliderValue), 0.55f).SetEase(Ease.OutCubic);

        // This wait is counted from the start of the tween, so the punch comes about 0.15 s after
        // the 0.55 s fill ends.
        yield return new WaitForSeconds(0.7f);

        if(CurrentChallengeInfoStatus.isCompleted)
        {
            ChallengeDescription.gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1f, 10, 1f);
            mSoundsManager.current.PlayAppSound("Coin1");

        }

        yield return null;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
