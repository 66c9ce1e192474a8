// Stand-in for DOTween's Tween/Tweener types, delegates and enums (plug-in; not rebuilt): the state one tween carries.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Same order (and so the same numbers in serialized data) as the plug-in's enum.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>One tween: timing, loops, callbacks; the value work is in startup/apply, given by the maker.</summary>
    public class Tween
    {
        internal double duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool active = true, isPlaying = true, valuesCaptured, startFired;
        internal TweenCallback onStart, onUpdate, onComplete, onKill;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal Action startup;                 // reads the start value (first update after the delay)
        internal Action<float, int> apply;       // (eased position 0..1, completed loops for Incremental)

        internal Tween() { }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }
}
