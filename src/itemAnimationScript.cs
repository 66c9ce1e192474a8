using UnityEngine;
using DG.Tweening;


/// <summary>
/// Rotates the object toward the local Euler angles RotationAxis * RotationAngle and loops forever
/// with mLoopType, optionally after a random start delay. The game pause event pauses and resumes
/// the tween.
/// </summary>
public class itemAnimationScript : MonoBehaviour
{
    Tween rotationTween;
    Vector3 ResultingRotationVector;
    [SerializeField] Vector3 RotationAxis = new Vector3(0, 1, 0);
    [SerializeField] float RotationAngle;

    [SerializeField] float RotationDuration = 1.0f;
    [SerializeField] Ease mEaseType;
    [SerializeField] LoopType mLoopType;
    [SerializeField] bool useRandomStartDelay;
    [SerializeField] float randomStartDelayMax=1.0f;


    void Start()
    {
        // Axis (0,1,0) with angle 180 gives target (0,180,0); Yoyo swings there and back, Restart
        // jumps back at each loop.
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
       rotationTween= gameObject.transform.DOLocalRotate(ResultingRotationVector, RotationDuration, RotateMode.Fast).SetEase(mEaseType).SetLoops(-1,mLoopType);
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
