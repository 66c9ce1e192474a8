using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the object back and forth between its placed position and DownTransform's local position.
/// Init picks the start end by StartUp and snaps the object there; StartAnimation then tweens to
/// the other end forever with mLoopType. The first move waits StartDelay plus a random extra only
/// when useRandomStartDelay is set. The game pause event pauses and resumes the tween.
/// </summary>
public class mSpikeAnimationScript : MonoBehaviour
{
    Tween positionTween;
    Vector3 ResultingPositionVector;
    [SerializeField] Transform DownTransform;
    Vector3 StartPosition, EndPosition;

    [SerializeField] Vector3 PositionAxis = new Vector3(0, 1, 0);
    [SerializeField] bool StartUp = true;

    [SerializeField] float PositionDuration = 1.0f;
    [SerializeField] Ease mEaseType;
    [SerializeField] LoopType mLoopType;
    [SerializeField] bool useRandomStartDelay;
    [SerializeField] float StartDelay;
    [SerializeField] float randomStartDelayMax = 1.0f;


    void Start()
    {

        Init();

        if (!useRandomStartDelay)
        {
            StartAnimation();
        }
        else
        {
            // StartDelay applies only on this branch; StartDelay 0.5 with a max of 1 waits 0.5 to
            // 1.5 s.
            Invoke("StartAnimation", StartDelay + Random.Range(0.0f, randomStartDelayMax));
        }

    }
    void Init()
    {
        // StartUp true starts at the placed position and heads down; false starts at DownTransform
        // and rises to the placed position.
        if (StartUp)
        {
            StartPosition = gameObject.transform.localPosition;
            EndPosition = DownTransform.localPosition;
        }
        else
        {
            StartPosition = DownTransform.localPosition;
            EndPosition = gameObject.transform.localPosition;
        }
        gameObject.transform.localPosition = StartPosition;
    }
    private void StartAnimation()
    {
        positionTween = gameObject.transform.DOLocalMove(EndPosition, PositionDuration).SetEase(mEaseType).SetLoops(-1, mLoopType);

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
            
            positionTween.Pause();



        }
        else
        {

            positionTween.Play();



        }
    }
}
