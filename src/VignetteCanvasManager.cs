/*
 * Flashes a canvas group by setting its alpha and fading it to zero with a bouncing ease. Each
 * flash kills the running fade first, so a new flash restarts from its own peak.
 */
using UnityEngine;

using DG.Tweening;

public class VignetteCanvasManager : MonoBehaviour
{
	public static VignetteCanvasManager current;

	[SerializeField] private CanvasGroup mCanvasGroup;

	Tween FlashCanvasTween;

	private void Awake()
	{
		current = this;
		mCanvasGroup.alpha = 0f;
	}




	public void FlashCanvas()
	{
		FlashCanvasTween.Kill();

		mCanvasGroup.alpha = 0.5f;



		FlashCanvasTween = mCanvasGroup.DOFade(0f, 0.3f)
		   .SetEase(Ease.OutBounce).OnComplete(DisableCanvas);




	}


    public void FlashCanvasLight()
    {
        FlashCanvasTween.Kill();

        mCanvasGroup.alpha = 0.35f;



        FlashCanvasTween = mCanvasGroup.DOFade(0f, 0.25f)
           .SetEase(Ease.OutBounce).OnComplete(DisableCanvas);




    }


    void DisableCanvas()
    {
        mCanvasGroup.alpha = 0f;
    }

}
