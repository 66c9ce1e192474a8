/*
 * Shows a full-screen loader canvas on request and hides it with a delayed fade. OpenCanvas makes
 * the canvas opaque, plays the loader sound and resets the logo scale. CloseCanvas waits 0.3 s,
 * fades over 0.3 s and then deactivates the canvas. With DisableInGameLoader set, the canvas stays
 * hidden from Awake on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class inGameLoaderManager : MonoBehaviour
{

    public static inGameLoaderManager current;

    [SerializeField]
    private bool DisableInGameLoader;


    [SerializeField]
    private GameObject Canvas_GO;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private GameObject Logo_GO;

    //Tweens
    Tween CanvasAnimTween;
    Tween logoAnimTween;

    void Awake()
    {
        current = this;
        HideCanvas();
    }

    public void OpenCanvas()
    {

        if (DisableInGameLoader)
        {
            return;
        }
        // A close still pending or fading would hide the loader just opened.
        CancelInvoke("CloseCanvasAnimation");
        CanvasAnimTween.Kill();
        Canvas_GO.SetActive(true);

        canvasGroup.alpha = 1.0f;
        StartAnimation_A();

    }

    private void StartAnimation_A()
    {
        InGameSFXManager.current.PlaySound(InGameSFXManagerSoundTypes.LoaderOnSound);
        Logo_GO.transform.localScale = new Vector3(1, 1, 1f);



    }

    private void OnAnimationEnd()
    {
        // Fades over 0.35 s and then calls CloseCanvas, which adds its own delay and a second
        // fade.
        CanvasAnimTween = canvasGroup.DOFade(0.0f, 0.35f).SetEase(Ease.OutCubic)
            .OnComplete(CloseCanvas);


    }

    public void CloseCanvas()
    {
        Invoke("CloseCanvasAnimation", 0.3f);

    }

    void CloseCanvasAnimation()
    {
        // Stored in CanvasAnimTween so that OpenCanvas can stop this fade.
        CanvasAnimTween = canvasGroup.DOFade(0.0f, 0.3f).SetEase(Ease.OutQuart).OnComplete(HideCanvas);
    }


    void HideCanvas()
    {
        Canvas_GO.SetActive(false);
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

}
