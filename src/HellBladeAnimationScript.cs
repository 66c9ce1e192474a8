using UnityEngine;
using DG.Tweening;


/// <summary>
/// Swings the blade between two fixed local orientations: StartAnimation rotates to
/// LeftRotationVector with 2 loops, then its OnComplete calls RotateRight, which rotates to
/// RightRotationVector with 2 loops and hands back to StartAnimation, forever. OnComplete fires
/// only after both loops, so with Yoyo each step swings out and back before the handoff. Start can
/// delay the first swing by a random time up to randomStartDelayMax to put several blades out of
/// step. The game pause event pauses and resumes whichever tween is current.
/// </summary>
public class HellBladeAnimationScript : MonoBehaviour
{
    Tween rotationTween;
    Vector3 ResultingRotationVector;
    [SerializeField] Vector3 RotationAxis = new Vector3(0, 1, 0);
    Vector3 IdleRotationVector = new Vector3(-90.0f, 0, 0);
    /// <summary>
    /// Euler targets for DOLocalRotate; RotateMode.Fast takes the shortest path, so a target more
    /// than 180 degrees away turns the other way.
    /// </summary>
    Vector3 LeftRotationVector = new Vector3(-45.0f, -90, 90);
    Vector3 RightRotationVector = new Vector3(-135.0f, -90, 90);

    [SerializeField] float RotationAngle;

    [SerializeField] float RotationDuration = 1.0f;
    [SerializeField] Ease mEaseType;
    [SerializeField] LoopType mLoopType;
    [SerializeField] bool useRandomStartDelay;
    [SerializeField] float randomStartDelayMax = 1.0f;


    void Start()
    {
        ResultingRotationVector = RotationAxis * RotationAngle;
        if (!useRandomStartDelay)
        {
            StartAnimation();
        }
        else
        {
            Invoke("StartAnimation", Random.Range(0.0f, randomStartDelayMax));
        }

    }

    private void StartAnimation()
    {
        rotationTween = gameObject.transform.DOLocalRotate(LeftRotationVector, RotationDuration, RotateMode.Fast).SetEase(mEaseType).SetLoops(2, mLoopType).OnComplete(RotateRight);
    }
    void GoToIdle()
    {
        rotationTween = gameObject.transform.DOLocalRotate(RightRotationVector, RotationDuration, RotateMode.Fast).SetEase(mEaseType).SetLoops(1, mLoopType).OnComplete(StartAnimation);
    }
    void RotateRight()
    {
        rotationTween = gameObject.transform.DOLocalRotate(RightRotationVector, RotationDuration, RotateMode.Fast).SetEase(mEaseType).SetLoops(2, mLoopType).OnComplete(StartAnimation);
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
   
            rotationTween.Pause();
            


        }
        else
        {
            
            rotationTween.Play();
            


        }
    }
}
