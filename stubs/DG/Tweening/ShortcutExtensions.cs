// Stand-in for DOTween's shortcut extensions on Transform, Camera and Material (plug-in; not rebuilt): moves,
// rotations, scales, punches and shakes; a punch or shake oscillates around the start value and ends exactly on it.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform: move ----

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector3To(target, true, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.FloatTo(target, true, () => target.localPosition.x,
                v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.FloatTo(target, true, () => target.localPosition.y,
                v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.FloatTo(target, true, () => target.localPosition.z,
                v => { var p = target.localPosition; p.z = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        // ---- Transform: rotate ----

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Fast: per asse la via più breve verso il bersaglio; FastBeyond360: tutta la differenza;
        // WorldAxisAdd/LocalAxisAdd: endValue sono gradi aggiunti alla rotazione di partenza.
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Quaternion startQ = default;
            Vector3 startE = default, change = default;
            return DOTween.Make(target, true, duration, () =>
            {
                startQ = local ? target.localRotation : target.rotation;
                startE = local ? target.localEulerAngles : target.eulerAngles;
                switch (mode)
                {
                    case RotateMode.Fast:
                        change = new Vector3(Shortest(endValue.x - startE.x), Shortest(endValue.y - startE.y), Shortest(endValue.z - startE.z));
                        break;
                    case RotateMode.FastBeyond360:
                        change = new Vector3(endValue.x - startE.x, endValue.y - startE.y, endValue.z - startE.z);
                        break;
                    default:
                        change = endValue;
                        break;
                }
            }, (e, k) =>
            {
                float p = k + e;
                var step = new Vector3(change.x * p, change.y * p, change.z * p);
                Quaternion q;
                switch (mode)
                {
                    case RotateMode.WorldAxisAdd:
                        q = Quaternion.Euler(step) * startQ;
                        if (local && target.parent != null)
                        {
                            Quaternion pr = target.parent.rotation;
                            q = Quaternion.Inverse(pr) * Quaternion.Euler(step) * pr * startQ;
                        }
                        break;
                    case RotateMode.LocalAxisAdd:
                        q = startQ * Quaternion.Euler(step);
                        break;
                    default:
                        q = Quaternion.Euler(new Vector3(startE.x + step.x, startE.y + step.y, startE.z + step.z));
                        break;
                }
                if (local) target.localRotation = q; else target.rotation = q;
            });
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        // ---- Transform: scale ----

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector3To(target, true, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, true, () => target.localScale.z,
                v => { var s = target.localScale; s.z = v; target.localScale = s; }, endValue, duration);
        }

        // ---- Transform: punch ----

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Offset(target, duration, () => target.localScale, v => target.localScale = v, p => Wave.Punch(punch, p, vibrato, elasticity));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return RotationOffset(target, duration, p => Wave.Punch(punch, p, vibrato, elasticity));
        }

        // ---- Transform: shake ----

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3[] path = null;
            return Offset(target, duration,
                () => { path = Wave.ShakePath(duration, strength, vibrato, randomness, fadeOut); return target.localPosition; },
                v => target.localPosition = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v,
                p => Wave.Sample(path, p));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3[] path = null;
            return Offset(target, duration,
                () => { path = Wave.ShakePath(duration, strength, vibrato, randomness, fadeOut); return target.localScale; },
                v => target.localScale = v, p => Wave.Sample(path, p));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3[] path = null;
            return RotationOffset(target, duration, p =>
            {
                path ??= Wave.ShakePath(duration, strength, vibrato, randomness, fadeOut);
                return Wave.Sample(path, p);
            });
        }

        // start + offset(p); at the end (offset zero) the start value is set back exactly.
        internal static Tweener Offset(UnityEngine.Object target, float duration, Func<Vector3> start, Action<Vector3> set, Func<float, Vector3> offset)
        {
            Vector3 s = default;
            return DOTween.Make(target, true, duration, () => s = start(), (e, k) =>
            {
                Vector3 o = e >= 1f ? default : offset(e);
                set(new Vector3(s.x + o.x, s.y + o.y, s.z + o.z));
            });
        }

        static Tweener RotationOffset(Transform target, float duration, Func<float, Vector3> offset)
        {
            Quaternion s = default;
            return DOTween.Make(target, true, duration, () => s = target.localRotation, (e, k) =>
            {
                target.localRotation = e >= 1f ? s : s * Quaternion.Euler(offset(e));
            });
        }

        // ---- Camera ----

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3[] path = null;
            return Offset(target, duration,
                () => { path = Wave.ShakePath(duration, strength, vibrato, randomness, fadeOut); return target.transform.localPosition; },
                v => target.transform.localPosition = v, p => Wave.Sample(path, p));
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, true, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        }

        /// <summary>Tweens the camera's background colour.</summary>
        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, true, () => target.backgroundColor, v => target.backgroundColor = v, endValue, duration);
        }

        // ---- Material ----

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return DOTween.ColorTo(target, true, () => target.GetColor(property), v => target.SetColor(property, v), endValue, duration);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.FloatTo(target, true, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }
    }

    /// <summary>Punch and shake offsets; both are zero at position 1.</summary>
    internal static class Wave
    {
        /// <summary>
        /// Shake directions come from this one generator with a fixed seed, so each run repeats the
        /// same shakes, whereas DOTween draws them from UnityEngine.Random.
        /// </summary>
        static readonly System.Random rng = new System.Random(1234);

        // Oscillazione smorzata: vibrato mezze onde, il ritorno scalato da elasticity.
        internal static Vector3 Punch(Vector3 punch, float p, int vibrato, float elasticity)
        {
            if (p >= 1f) return default;
            float osc = MathF.Sin(MathF.PI * Math.Max(1, vibrato) * p);
            if (osc < 0f) osc *= Math.Clamp(elasticity, 0f, 1f);
            float f = osc * (1f - p);
            return new Vector3(punch.x * f, punch.y * f, punch.z * f);
        }

        /// <summary>Random points around zero (vibrato per second), direction turning by about 180° ± randomness/2; last point zero.</summary>
        internal static Vector3[] ShakePath(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)MathF.Round(Math.Max(1, vibrato) * duration));
            var pts = new Vector3[n + 1];
            float angle = (float)rng.NextDouble() * 360f;
            for (int i = 1; i < n; i++)
            {
                float amp = fadeOut ? 1f - (float)(i - 1) / n : 1f;
                angle += 180f + ((float)rng.NextDouble() * 2f - 1f) * randomness * 0.5f;
                float a = angle * MathF.PI / 180f;
                float zr = (float)rng.NextDouble() * 2f - 1f;
                pts[i] = new Vector3(strength.x * MathF.Cos(a) * amp, strength.y * MathF.Sin(a) * amp, strength.z * zr * amp);
            }
            return pts;
        }

        internal static Vector3 Sample(Vector3[] path, float p)
        {
            if (path == null || p >= 1f || p <= 0f) return default;
            int n = path.Length - 1;
            float x = p * n;
            int i = Math.Min((int)x, n - 1);
            float f = x - i;
            Vector3 a = path[i], b = path[i + 1];
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }
    }
}
