/*
 * Plays the level-cleared text animation on a canvas reached through the static current.
 * ShowRandomAnimation kills earlier tweens and shakes the text's scale and rotation. When the 0.65
 * s rotation shake ends, ClosingAnimation shrinks the text to 0.8 over 0.3 s, plays a sound and
 * then calls HideAll.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LevelClearedAnimationSystem : MonoBehaviour
{
    public static LevelClearedAnimationSystem current;

    [SerializeField]
    TextMeshProUGUI LevelClearedTMP;

    [SerializeField]
    Canvas mCanvas;

    Tween RotationTween;
    Tween PositionTween;
    Tween ScaleTween;

    private void Awake()
    {
        current = this;
        HideAll();
    }

    public void ShowRandomAnimation()
    {
            // Scale is reset to 1 because the closing tween leaves the text at 0.8.
            LevelClearedTMP.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            mCanvas.enabled = true;
            LevelClearedTMP.gameObject.SetActive(true);

            // Killing first stops a repeated call from stacking tweens or letting an old
            // OnComplete hide the new animation early.
            RotationTween.Kill();
            PositionTween.Kill();
            ScaleTween.Kill();

            ScaleTween = LevelClearedTMP.gameObject.transform.DOShakeScale(0.45f, 0.4f, 17, 90, true);
        RotationTween = LevelClearedTMP.gameObject.transform
                .DOShakeRotation(0.65f, new Vector3(0, 0, 15), 17, 90, true)
                .SetEase(Ease.OutBounce)
                .OnComplete(ClosingAnimation);
    }

    private void ClosingAnimation()
    {
        ScaleTween = LevelClearedTMP.gameObject.transform
        .DOScale(0.8f, 0.3f)
        .SetEase(Ease.InBounce)
        .OnComplete(HideAll);
        mSoundsManager.current.PlayAppSound("Autofocus");
    }

    void DelayedHide()
    {
        Invoke("HideAll", 0.2f);
    }

    public void HideAll()
    {
        mCanvas.enabled = false;
                LevelClearedTMP.gameObject.SetActive(false);

    }
}
