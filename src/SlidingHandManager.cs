using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// On enable, snaps to local x 300 and yoyos to -300 forever, 1.3 s a leg; OnDisable kills it so
/// re-enabling never stacks tweens.
/// </summary>
public class SlidingHandManager : MonoBehaviour
{
    Tween SlidingHandTween;
    void Start()
    {
        
    }

    private void OnEnable()
    {
        gameObject.transform.localPosition = new Vector3(300,gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

        SlidingHandTween = gameObject.transform.DOLocalMoveX(-300,1.3f).SetEase(Ease.InOutCubic).SetLoops(-1,LoopType.Yoyo);
    }
    private void OnDisable()
    {
        SlidingHandTween.Kill(false);
    }

}
