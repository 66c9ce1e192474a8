/*
 * Moves one UI panel between five screen positions held statically by mCanvasSlider, either
 * snapping it or tweening it with DOTween over half a second. The single stored tween is killed
 * before a new one starts, so only one animation drives the panel at a time. Sliding out
 * deactivates the panel once its tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class mCanvasSlide : MonoBehaviour {


    
    [SerializeField]
    private GameObject slidePanel;



    public int slideNumber;

    /// <summary>
    /// The last tween started; killed before each new one so two tweens never write the position at
    /// once.
    /// </summary>
    private Tween myTween;

    // Start is called before the first frame update
    void Start() {
        InitSlide("left");
    }

    /// <summary>
    /// The direction argument is unused: the panel is always parked at the right position and
    /// hidden.
    /// </summary>
    public void InitSlide(string direction = "left"){
        slidePanel.transform.position = mCanvasSlider.rightPosition;
        DisableSlide();
    }

    public void SlideIN(string direction = "left"){
        slidePanel.SetActive(true);
        if(myTween != null)
        { 
            myTween.Kill();
        }
        // The panel starts on the side opposite its travel, so sliding "left" starts from the
        // right position. An unknown direction leaves the panel where it is, and it still tweens
        // to center.
        switch (direction){
            case "left" :
            slidePanel.transform.position = mCanvasSlider.rightPosition;
            break;
            case "right" :
            slidePanel.transform.position = mCanvasSlider.leftPosition;
            break;
            case "up" :
            slidePanel.transform.position = mCanvasSlider.downPosition;
            break;
            case "down" :
            slidePanel.transform.position = mCanvasSlider.upPosition;
            break;
        }
        myTween = DOTween.To(() => slidePanel.transform.position, x => slidePanel.transform.position = x, mCanvasSlider.centerPosition, 0.5f).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Only "left" and "right" are handled; any other direction starts no tween and leaves the
    /// panel visible. The panel is deactivated when the tween completes, not when a later call
    /// kills it.
    /// </summary>
    public void SlideOUT(string direction = "left"){
        switch (direction){
            case "left" :
                if(myTween != null)
                { 
                    myTween.Kill();
                }
               
                myTween = DOTween.To(() => slidePanel.transform.position, x => slidePanel.transform.position = x, mCanvasSlider.leftPosition, 0.5f).SetEase(Ease.OutQuad).OnComplete(DisableSlide);
            break;
            case "right" :
                if(myTween != null)
                { 
                    myTween.Kill();
                }
                myTween = DOTween.To(() => slidePanel.transform.position, x => slidePanel.transform.position = x, mCanvasSlider.rightPosition, 0.5f).SetEase(Ease.OutQuad).OnComplete(DisableSlide);
            break;
        }
    }

    // set the slide position
    public void SetSlidePosition(string position = "center", bool activate = false){

        // Snaps at once with no tween, and an unknown position changes nothing. Activation is
        // optional, and this method never deactivates the panel.
        switch(position){
            case "center":
                slidePanel.transform.position = mCanvasSlider.centerPosition;
            break;
            case "left":
                slidePanel.transform.position = mCanvasSlider.leftPosition;
            break;
            case "right" :
                slidePanel.transform.position = mCanvasSlider.rightPosition;
            break;
            case "up" :
                slidePanel.transform.position = mCanvasSlider.upPosition;
            break;
            case "down" :
                slidePanel.transform.position = mCanvasSlider.downPosition;
            break;

        }
        if(activate){
            slidePanel.SetActive(true);
        }
    }
    

    private void DisableSlide(){
        slidePanel.SetActive(false);
    }
    
}
