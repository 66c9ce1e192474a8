/*
 * Each time the object is enabled, forces a canvas layout update and then tweens the content
 * panel's anchored position back to (0, 0) over ScrollUpTime seconds with an in-out cubic ease.
 */
using UnityEngine;
using I2.Loc;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

public class AutoScrollUpUtil : MonoBehaviour {



    [SerializeField]
    RectTransform contentPanel;
    [SerializeField]
    float ScrollUpTime=0.7f;
    

    void OnEnable()
    {
        GoToTop();
    }

    void GoToTop()
    {
        Canvas.ForceUpdateCanvases();
        contentPanel.DOAnchorPos(new Vector2(0, 0), ScrollUpTime).SetEase(Ease.InOutCubic);

    }

}
