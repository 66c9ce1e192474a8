// Stand-in for DOTween's static entry point and its update engine (plug-in; not rebuilt): DOTween.To and a small
// tween loop that runs on the engine's frames through a hidden "[DOTween]" MonoBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Runs tweens without the DOTween plug-in. Every To overload goes through Make, which adds a
    /// Tweener to one static list. The hidden DOTweenDriver's Update then calls Step each frame,
    /// and Step advances every active tween through its delay, start-value capture, loops, easing
    /// and callbacks. If the driver object is gone, the next tween made clears the whole list and
    /// builds a new driver.
    /// </summary>
    public static class DOTween
    {
        const double Eps = 1e-6;
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenDriver driver;

        // ---- public API used by the game ----

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return FloatTo(null, false, () => getter(), v => setter(v), endValue, duration);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return FloatTo(null, false, () => startValue, v => setter(v), endValue, duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Vector3To(null, false, () => getter(), v => setter(v), endValue, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return ColorTo(null, false, () => getter(), v => setter(v), endValue, duration);
        }

        // ---- value makers shared with the shortcuts ----

        internal static Tweener FloatTo(UnityEngine.Object target, bool hasTarget, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            float s = 0f, c = 0f;
            return Make(target, hasTarget, duration, () => { s = get(); c = end - s; },
                (e, k) => { float v = s + c * (k + e); set(snapping ? MathF.Round(v) : v); });
        }

        internal static Tweener Vector2To(UnityEngine.Object target, bool hasTarget, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration, bool snapping = false)
        {
            Vector2 s = default, c = default;
            return Make(target, hasTarget, duration, () => { s = get(); c = new Vector2(end.x - s.x, end.y - s.y); },
                (e, k) =>
                {
                    float p = k + e;
                    float x = s.x + c.x * p, y = s.y + c.y * p;
                    set(snapping ? new Vector2(MathF.Round(x), MathF.Round(y)) : new Vector2(x, y));
                });
        }

        internal static Tweener Vector3To(UnityEngine.Object target, bool hasTarget, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
        {
            Vector3 s = default, c = default;
            return Make(target, hasTarget, duration, () => { s = get(); c = new Vector3(end.x - s.x, end.y - s.y, end.z - s.z); },
                (e, k) =>
                {
                    float p = k + e;
                    float x = s.x + c.x * p, y = s.y + c.y * p, z = s.z + c.z * p;
                    set(snapping ? new Vector3(MathF.Round(x), MathF.Round(y), MathF.Round(z)) : new Vector3(x, y, z));
                });
        }

        internal static Tweener ColorTo(UnityEngine.Object target, bool hasTarget, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color s = default, c = default;
            return Make(target, hasTarget, duration, () => { s = get(); c = new Color(end.r - s.r, end.g - s.g, end.b - s.b, end.a - s.a); },
                (e, k) =>
                {
                    float p = k + e;
                    set(new Color(s.r + c.r * p, s.g + c.g * p, s.b + c.b * p, s.a + c.a * p));
                });
        }

        /// <summary>Registers a tween. A zero duration applies the end value here and now; callbacks come on the next update.</summary>
        internal static Tweener Make(UnityEngine.Object target, bool hasTarget, float duration, Action startup, Action<float, int> apply)
        {
            EnsureDriver();
            var t = new Tweener
            {
                duration = duration > 0f ? duration : 0.0,
                target = target,
                hasTarget = hasTarget,
                startup = startup,
                apply = apply
            };
            tweens.Add(t);
            if (t.duration <= 0.0 && !TargetGone(t))
            {
                if (Capture(t)) Apply(t, 0, 0.0);
            }
            return t;
        }

        // ---- engine ----

        static void EnsureDriver()
        {
            if (driver != null) return;
            // Nessun driver (primo uso o motore azzerato): i tween vecchi non girano più.
            foreach (var old in tweens) old.active = false;
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenDriver>();
        }

        internal static void Step(DOTweenDriver from, float deltaTime, float unscaledDeltaTime)
        {
            if (from != driver || tweens.Count == 0) return;
            // Copia: i callback possono creare o uccidere tween.
            var snapshot = tweens.ToArray();
            foreach (var t in snapshot)
            {
                if (!t.active) continue;
                Advance(t, t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
        }

        static void Advance(Tween t, double dt)
        {
            if (TargetGone(t)) { Remove(t, false); return; }
            if (!t.isPlaying) return;
            if (t.delayElapsed < t.delay)
            {
                t.delayElapsed += dt;
                if (t.delayElapsed < t.delay) return;
                dt = t.delayElapsed - t.delay;
                t.delayElapsed = t.delay;
            }
            if (!Capture(t) || !FireStart(t)) return;

            t.elapsed += dt;
            bool finished = false;
            while (t.elapsed >= t.duration - Eps)
            {
                if (t.loops >= 0 && t.completedLoops + 1 >= t.loops) { finished = true; break; }
                t.completedLoops++;
                if (t.duration <= 0.0) { t.elapsed = 0.0; break; }   // loop infinito a durata zero: uno per frame
                t.elapsed = Math.Max(0.0, t.elapsed - t.duration);
            }
            if (finished) t.elapsed = t.duration;
            if (!Apply(t, t.completedLoops, t.elapsed)) return;
            Fire(t, t.onUpdate, "OnUpdate");
            if (finished && t.active) Finish(t);
        }

        static bool TargetGone(Tween t) => t.hasTarget && t.target == null;

        static bool Capture(Tween t)
        {
            if (t.valuesCaptured) return true;
            try { t.startup?.Invoke(); }
            catch (Exception ex)
            {
                Debug.LogError("DOTween: tween start value could not be read, tween killed: " + ex);
                Remove(t, false);
                return false;
            }
            t.valuesCaptured = true;
            return true;
        }

        static bool FireStart(Tween t)
        {
            if (t.startFired) return t.active;
            t.startFired = true;
            Fire(t, t.onStart, "OnStart");
            return t.active;
        }

        /// <summary>Sets the value for loop <paramref name="loop"/> at <paramref name="time"/> seconds into it.</summary>
        static bool Apply(Tween t, int loop, double time)
        {
            double raw = t.duration > 0.0 ? Math.Clamp(time / t.duration, 0.0, 1.0) : 1.0;
            if (t.loopType == LoopType.Yoyo && (loop & 1) == 1) raw = 1.0 - raw;   // andata e ritorno
            float e = EaseCalc.Evaluate(t.easeType, (float)raw);
            int inc = t.loopType == LoopType.Incremental ? loop : 0;
            try { t.apply?.Invoke(e, inc); }
            catch (Exception ex)
            {
                Debug.LogError("DOTween: tween setter failed, tween killed: " + ex);
                Remove(t, false);
                return false;
            }
            return true;
        }

        static void Finish(Tween t)
        {
            Fire(t, t.onComplete, "OnComplete");
            Remove(t, true);
        }

        static void Fire(Tween t, TweenCallback cb, string what)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception ex) { Debug.LogError("DOTween: exception in " + what + " callback: " + ex); }
        }

        static void Remove(Tween t, bool fireKill)
        {
            if (!t.active) return;
            t.active = false;
            tweens.Remove(t);
            if (fireKill) Fire(t, t.onKill, "OnKill");
        }

        // ---- control, used by TweenExtensions ----

        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active) return;
            if (complete && t.loops >= 0) { Complete(t); if (!t.active) return; }
            Remove(t, true);
        }

        internal static void Complete(Tween t)
        {
            if (t == null || !t.active || t.loops < 0) return;   // un loop infinito non si completa
            if (TargetGone(t)) { Remove(t, false); return; }
            if (!Capture(t) || !FireStart(t)) return;
            t.delayElapsed = t.delay;
            t.completedLoops = Math.Max(0, t.loops - 1);
            t.elapsed = t.duration;
            if (!Apply(t, t.completedLoops, t.duration)) return;
            Finish(t);
        }
    }

    /// <summary>The hidden component whose Update moves every tween.</summary>
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            // Tweens move only here, in Update, with scaled or unscaled time. DOTween itself can
            // also update tweens in LateUpdate, in FixedUpdate or manually.
            DOTween.Step(this, Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    /// <summary>Easing curves (Penner's formulas); position 0 maps to 0 and 1 to 1.</summary>
    internal static class EaseCalc
    {
        const float PI = MathF.PI;
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;
        const float C4 = 2f * PI / 3f, C5 = 2f * PI / 4.5f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * PI / 2f);
                case Ease.InOutSine: return -(MathF.Cos(PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - MathF.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - MathF.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - MathF.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 4f) / 2f;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1f - MathF.Pow(1f - t, 5f);
                case Ease.InOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 5f) / 2f;
                case Ease.InExpo: return MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
                                    : (MathF.Sqrt(1f - MathF.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case Ease.InElastic: return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * C4);
                case Ease.OutElastic: return MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * C4) + 1f;
                case Ease.InOutElastic:
                    return t < 0.5f ? -(MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * C5)) / 2f
                                    : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * C5) / 2f + 1f;
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * MathF.Pow(t - 1f, 3f) + C1 * MathF.Pow(t - 1f, 2f);
                case Ease.InOutBack:
                    return t < 0.5f ? MathF.Pow(2f * t, 2f) * ((C2 + 1f) * 2f * t - C2) / 2f
                                    : (MathF.Pow(2f * t - 2f, 2f) * ((C2 + 1f) * (t * 2f - 2f) + C2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1f / d1) return n1 * t * t;
            if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
            if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }
}
