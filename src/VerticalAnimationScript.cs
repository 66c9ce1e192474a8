using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the object along local X in an endless cycle: after a random delay up to 0.65 s, GoUp and
/// GoDown chain through OnComplete with configurable durations, and Impact runs at each landing
/// before starting the next rise. Only the first AnimationToDoBeforePlayingFX landings play the
/// magnet sound and light haptic. A new tween is built at each phase, so ShouldBePaused makes
/// tweens created during a pause start paused, and the pause event stops the current one.
/// </summary>
public class VerticalAnimationScript : MonoBehaviour
{
    Tween MovementTween;

    [SerializeField] float UpPosition = -0.45f;
    [SerializeField] float DownPosition = 0.1f;
    [SerializeField] float UpAnimDuration = 0.7f;
    [SerializeField] float DownAnimDuration = 0.5f;

    [SerializeField] Ease mEaseType_1, mEaseType_2, mEaseType_3;

    [SerializeField] int AnimationToDoBeforePlayingFX = 2;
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

        MovementTween = gameObject.transform.DOLocalMoveX(UpPosition, UpAnimDuration).SetEase(mEaseType_1).OnComplete(GoDown);
       
        if (ShouldBePaused) { MovementTween.Pause(); }
    }

    void GoDown()
    {
        MovementTween = gameObject.transform.DOLocalMoveX(DownPosition, DownAnimDuration).SetEase(mEaseType_2).OnComplete(Impact);
        if (ShouldBePaused) { MovementTween.Pause(); }
    }
    void Impact()
    {
        AnimationPlayed++;
        // With the default of 2, the first two landings play sound and haptic; from the third on
        // the loop is silent.
        if (AnimationPlayed <= AnimationToDoBeforePlayingFX)
        {
            InGameSFXManager.current.PlaySound(InGameSFXManagerSoundTypes.Magnet);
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
