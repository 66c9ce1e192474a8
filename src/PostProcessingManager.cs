/*
 * Plays short vignette flashes through SleekRender settings. Each flash enables the vignette,
 * stops any running flash, sets a start colour and tweens it to transparent black with an
 * OutBounce ease, disabling the vignette when it finishes. A single tween field lets only one
 * flash run at a time. InitMobilePostprocessingSetting swaps the settings asset shared with the
 * post-process component, and Awake turns post-processing off on OpenGL ES 2 devices.
 */
using DG.Tweening;
using SleekRender;
using UnityEngine;

public class PostProcessingManager : MonoBehaviour
{
    public static PostProcessingManager current;
    [SerializeField]
    private SleekRenderPostProcess mMobilePostProcess;
    [SerializeField]
    private SleekRenderSettings SleekSettings;
    private Tween FlashCanvasTween;
    private Color DefaultVignetteColor = new Color(0,0,0,0.275f);
    private void Awake()
    {
        current = this;
        DisableVignette();
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
        {
            mMobilePostProcess.enabled = false;
        }
    }
    public void VignetteFlash()
    {
        SleekSettings.vignetteEnabled = true;
        // The previous flash is killed first so it stops writing vignetteColor while the new one
        // runs.
        FlashCanvasTween.Kill();

        SleekSettings.vignetteColor = new Color(0.16f, 0.71f, 0.96f, 1.0f);
        FlashCanvasTween = DOTween.To(() => SleekSettings.vignetteColor,
            x => SleekSettings.vignetteColor = x,
            new Color(0,0,0,0f),0.25f)
            .SetEase(Ease.OutBounce)
            .OnComplete(DisableVignette);
    }

    public void BulletTimeVignetteOn()
    {
        SleekSettings.vignetteEnabled = true;
        FlashCanvasTween.Kill();

        // Same blue as VignetteFlash but at lower alpha and over 0.55 s instead of 0.25 s.
        SleekSettings.vignetteColor = new Color(0.16f, 0.71f, 0.96f, 0.65f);
        FlashCanvasTween = DOTween.To(() => SleekSettings.vignetteColor,
            x => SleekSettings.vignetteColor = x,
            new Color(0, 0, 0, 0f), 0.55f)
            .SetEase(Ease.OutBounce)
            .OnComplete(DisableVignette);
    }
    public void FastFlash()
    {
        SleekSettings.vignetteEnabled = true;
        FlashCanvasTween.Kill();

        // Darkens instead of tinting, fading from half-opaque black over 0.15 s.
        SleekSettings.vignetteColor = new Color(0,0,0,0.5f);
        FlashCanvasTween = DOTween.To(() => SleekSettings.vignetteColor,
            x => SleekSettings.vignetteColor = x,
            new Color(0, 0, 0, 0.0f), 0.15f)
            .SetEase(Ease.OutBounce)
            .OnComplete(DisableVignette);
    }
    private void DisableVignette()
    {
        SleekSettings.vignetteEnabled = false;
    }
    public void InitMobilePostprocessingSetting(SleekRenderSettings mSleekSettings)
    {
        // Later flashes write to this asset, and the post-process component reads the same one.
        SleekSettings = mSleekSettings;
        mMobilePostProcess.settings = SleekSettings;
    }
}
