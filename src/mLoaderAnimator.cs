/*
 * Animates a loading screen while its object is enabled. OnEnable resets progress to zero and
 * starts endless punch-scale and colour tweens on the background. Each frame, Update spins the two
 * rings in opposite directions and copies the public progressValue into the slider, the fill image
 * and the percentage text. OnDisable kills the tweens and stops the per-frame updates.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class mLoaderAnimator : MonoBehaviour
{
    [SerializeField]
    private Image LoaderBG;
    [SerializeField]
    private Image Ring01;
    [SerializeField]
    private Image Ring02;
    [SerializeField]
    private UnityEngine.UI.Slider mProgressSlider;
    [SerializeField]
    private Image FillImageSlider;
    [SerializeField]
    private Color BGColor01 = new Color(1f, 1f, 1f, 1f);
    [SerializeField]
    private Color BGColor02 = new Color(1f, 1f, 1f, 1f);
    private Tween BGAnimation;
    private Tween BGColorAnimation;
    [SerializeField]
    private TextMeshProUGUI CompletitionText;
    private bool isEnable;
    /// <summary>
    /// Set from outside in the 0 to 1 range; UpdateSlider may overwrite it.
    /// </summary>
    public float progressValue;
    private Vector3 RotationAxis = new Vector3(0, 0, 1);
    private void Start()
    {
    }

    private void Update()
    {
        if (isEnable)
        {
            // The rotation is a fixed number of degrees per frame, so spin speed follows the frame
            // rate.
            Ring01.gameObject.transform.Rotate(RotationAxis, -3f);
            Ring02.gameObject.transform.Rotate(RotationAxis, 2.7f);
            UpdateSlider();
        }
    }

    private void StartAnimation()
    {
        progressValue = 0f;
        UpdateSlider();
        BGAnimation = LoaderBG.gameObject.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 10, 1f)
            .SetLoops(-1);
        LoaderBG.color = BGColor01;
        LoaderBG.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        BGColorAnimation = LoaderBG.DOColor(BGColor02, 0.5f)
            .SetEase(Ease.InCubic)
            .SetLoops(-1);
        isEnable = true;
    }

    private void StopAnimation()
    {
        BGAnimation.Kill();
        BGColorAnimation.Kill();
        isEnable = false;
    }

    private void UpdateSlider()
    {
        // Any value from 0.9 up snaps to 1 and is written back, so 0.92 shows as full and 100%.
        if (progressValue >= 0.9)
        {
            progressValue = 1f;
        }
        mProgressSlider.value = progressValue;
        FillImageSlider.fillAmount = progressValue;
        // "F0" rounds to a whole percent, so 0.456 becomes "46%".
        CompletitionText.text = (progressValue * 100f).ToString("F0") + "%";
    }

    private void OnEnable()
    {
        StartAnimation();
    }

    private void OnDisable()
    {
        StopAnimation();
    }
}
