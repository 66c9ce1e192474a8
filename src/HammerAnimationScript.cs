using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the object along local Z in an endless up-down cycle: after a random delay up to 0.65 s,
/// GoUp and GoDown chain each other through OnComplete, with ShakeCamera at each landing. Only the
/// first landing, since AnimationToDoBeforePlayingFX is 1, plays the camera shake, hammer sound and
/// light haptic; later landings just loop. A new tween is built at each phase, so ShouldBePaused
/// makes tweens created during a pause start paused.
/// </summary>
public class HammerAnimationScript : MonoBehaviour
{
    Tween MovementTween;

    [SerializeField] float UpPosition = -0.45f;
    [SerializeField] float DownPosition = 0.1f;

    [SerializeField] Ease mEaseType_1, mEaseType_2, mEaseType_3;

    int AnimationToDoBeforePlayingFX = 1;
    bool ShouldBePaused;

    int AnimationPlayed;
    void Start()
    {
        StartAnimation();
    }

    void StartAnimation()
    {
        Invoke("GoUp", Random.Range(0, 0.65f));

    }
    void GoUp()
    {

        MovementTween = gameObject.transform.DOLocalMoveZ(UpPosition, 0.8f).SetEase(mEaseType_1).OnComplete(GoDown);

        // A freshly built tween starts playing, so it is paused here if the pause event already
        // arrived.
        if (ShouldBePaused) { MovementTween.Pause(); }
    }

    void GoDown()
    {
        MovementTween = gameObject.transform.DOLocalMoveZ(DownPosition, 0.65f).SetEase(mEaseType_2).OnComplete(ShakeCamera);
        if (ShouldBePaused) { MovementTween.Pause(); }
    }
    void ShakeCamera()
    {
        AnimationPlayed++;
        if (AnimationPlayed <= AnimationToDoBeforePlayingFX)
        {
            // The shake is skipped when no camera manager exists, but sound and haptic managers
            // are called unchecked.
            if(GameCameraManager.current!=null)
                GameCameraManager.current.AlmostHitShake();

            InGameSFXManager.current.PlaySound(InGameSFXManagerSoundTypes.HammerSound);
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactLight);

        }
        
        GoUp();
    }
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
            
            MovementTween.Pause();
            ShouldBePaused = true;


        }
        else
        {
            MovementTween.Play();
            ShouldBePaused = false;


        }
    }
}
