// Stand-in for DOTween's UI and TextMeshPro shortcut modules (plug-in; not rebuilt): Image, CanvasGroup,
// RectTransform and TextMeshPro tweens.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, true, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, true, () => target.color.a,
                v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, true, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector2To(target, true, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector2To(target, true, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);
        }
    }

    public static class ShortcutExtensionsTMPro
    {
        public static Tweener DOColor(this TextMeshPro target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, true, () => target.color, v => target.color = v, endValue, duration);
        }
    }
}
