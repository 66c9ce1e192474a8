/*
 * Owns the game camera as a singleton set in Awake and applies short DOTween effects to it: a
 * field-of-view punch, several position shakes, and a looping vibrato that follows the game's
 * pause event. SetCamera must run before any effect, because it records the position and FOV that
 * the shakes reset to and the zoom tweens back toward. ComboShake, EnergyDischargeShake and
 * AlmostHitShake share one tween slot, so starting one kills the one in flight, while
 * DoObstacleShake keeps no handle and can overlap them.
 */
using UnityEngine;
using DG.Tweening;
using VacuumShaders.CurvedWorld;

public class GameCameraManager : MonoBehaviour
{
    public static GameCameraManager current;

    [SerializeField] Camera GameCamera;
    [SerializeField] BackgroundQuadFillManager mBackgroundQuadFillManager;

    [SerializeField] CurvedWorld_EagleEye mCurvedWorld_EagleEye;

    Tween ZoomTween, CameraShakeTween;

    /// <summary>
    /// Recorded by SetCamera; shakes snap back to it before starting so an interrupted shake leaves
    /// no offset.
    /// </summary>
    Vector3 DefaultCameraPosition;

    /// <summary>
    /// True between StartVibrato and StopVibrato; PauseToggle acts only while it is set.
    /// </summary>
    bool isGameVibratoActive;
    Tween GameVibratoTween;
    
    private void OnEnable()
    {
        GameSceneController.GamePausedEvent += PauseToggle;
    }
    private void OnDisable()
    {
        GameSceneController.GamePausedEvent -= PauseToggle;
    }
    void PauseToggle(bool pause)
    {
        if (pause)
        {
            if (isGameVibratoActive)
            {
                GameVibratoTween.Pause();
            }
        }
        else
        {
            if (isGameVibratoActive)
            {
                GameVibratoTween.Play();
            }
        }
    }
    private void Awake()
    {
        current = this;
    }
    /// <summary>
    /// ZoomShake drops 3 below this and eases back: 60 jumps to 57, then returns to 60 over 0.7 s.
    /// </summary>
    float CurrentFOV;
    public void SetCamera(Vector3 position,Vector3 angles,float FOV,bool isOrthographic,float orthographicSize)
    {
        DefaultCameraPosition = position;
        GameCamera.transform.localPosition = position;
        GameCamera.transform.localEulerAngles = angles;
        GameCamera.fieldOfView = FOV;
        CurrentFOV = FOV;
        GameCamera.orthographic = isOrthographic;
        GameCamera.orthographicSize = orthographicSize;

        mBackgroundQuadFillManager.FillCameraBG();

        // The curved-world FOV comes from the current game mode's settings, not from the FOV
        // argument.
        mCurvedWorld_EagleEye.fieldOfView = GameModeManager.current.CurrentGameMode_SO.mCurvedWorld_EagleEyefieldOfView;
    }
    
    public void ZoomShake()
    {
        ZoomTween.Kill(false);
        GameCamera.fieldOfView = CurrentFOV - 3;
        ZoomTween = GameCamera.DOFieldOfView(CurrentFOV, 0.7f).SetEase(Ease.OutCubic);
    }
    public void ComboShake()
    {
        CameraShakeTween.Kill(false);
        GameCamera.transform.localPosition = DefaultCameraPosition;
        
        // Last argument is fadeOut, so the shake weakens toward its end; z gets the largest push.
        CameraShakeTween = GameCamera.DOShakePosition(0.9f, new Vector3(0.037f, 0.02f, -0.13f), 15, 90, true);

    }
    public void EnergyDischargeShake(float duration)
    {
        CameraShakeTween.Kill(false);
        GameCamera.transform.localPosition = DefaultCameraPosition;

        CameraShakeTween = GameCamera.DOShakePosition(duration, new Vector3(0.037f, 0.02f, -0.13f), 15, 90, true);

    }
    public void AlmostHitShake()
    {
        CameraShakeTween.Kill(false);
        GameCamera.transform.localPosition = DefaultCameraPosition;
        
        CameraShakeTween = GameCamera.DOShakePosition(0.7f, new Vector3(0.047f, 0.027f, -0.13f), 13, 90, true);

    }
    public void DoObstacleShake()
    {
        GameCamera.DOShakePosition(0.4f, new Vector3(0.03f, 0.017f, -0.05f), 5, 90, true);
    }
    void ReturnToOriginalZoom()
    {
        GameCamera.fieldOfView = CurrentFOV;
    }

    public void StartVibrato(float intensity)
    {
        isGameVibratoActive = true;
        GameVibratoTween.Kill(false);
        GameCamera.transform.localPosition = DefaultCameraPosition;
        // fadeOut is false so every 0.3 s cycle shakes at full strength until StopVibrato;
        // intensity 2 gives 0.04 on each axis.
        GameVibratoTween = GameCamera.DOShakePosition(0.3f, new Vector3(0.02f, 0.02f, -0.02f) * intensity, 11, 90, false).SetLoops(-1, LoopType.Restart);

    }
    public void StopVibrato()
    {
        isGameVibratoActive = false;
        GameVibratoTween.Kill(false);
        // Killing without completing leaves the camera where the shake put it, so the position is
        // restored here.
        GameCamera.transform.localPosition = DefaultCameraPosition;
    }
}
