// Stand-in for Unity's AnimationCurve, Keyframe and Gradient (engine; not rebuilt): Evaluate does cubic Hermite
// interpolation between keys (clamped outside, or looping/ping-ponging per wrap mode); Gradient blends its keys linearly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum WeightedMode { None = 0, In = 1, Out = 2, Both = 3 }

    [Serializable]
    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent, m_InWeight, m_OutWeight;
        int m_WeightedMode;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; m_InWeight = m_OutWeight = 1f / 3f; m_WeightedMode = 0;
        }
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight) : this(time, value, inTangent, outTangent)
        {
            m_InWeight = inWeight; m_OutWeight = outWeight;
        }
        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        Keyframe[] m_keys;
        public AnimationCurve() { m_keys = Array.Empty<Keyframe>(); }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_keys.Clone();
            set { m_keys = value == null ? Array.Empty<Keyframe>() : (Keyframe[])value.Clone(); Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => m_keys.Length;
        public Keyframe this[int index] => m_keys[index];
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;


        public float Evaluate(float time)
        {
            int n = m_keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_keys[0].value;
            float t0 = m_keys[0].time, t1 = m_keys[n - 1].time, len = t1 - t0;
            if (time < t0) time = Wrap(time, t0, len, preWrapMode);
            else if (time > t1) time = Wrap(time, t0, len, postWrapMode);
            if (time <= t0) return m_keys[0].value;
            if (time >= t1) return m_keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= m_keys[i + 1].time) i++;
            var a = m_keys[i]; var b = m_keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            // The key weights are ignored here, so every segment is plain cubic Hermite, whereas
            // Unity interpolates keys set to weighted mode with their in and out weights.
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
        static float Wrap(float time, float start, float len, WrapMode mode)
        {
            if (len <= 0f) return start;
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, len);
            if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, len);
            return time;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        /// <summary>
        /// Only the same instance counts as equal here, whereas Unity also treats two distinct
        /// curves with the same contents as equal.
        /// </summary>
        public bool Equals(AnimationCurve other) => other != null && ReferenceEquals(this, other);
    }

    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode { get; set; }
        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_colorKeys.Clone();
            set { m_colorKeys = value == null ? Array.Empty<GradientColorKey>() : (GradientColorKey[])value.Clone(); Array.Sort(m_colorKeys, (a, b) => a.time.CompareTo(b.time)); }
        }
        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_alphaKeys.Clone();
            set { m_alphaKeys = value == null ? Array.Empty<GradientAlphaKey>() : (GradientAlphaKey[])value.Clone(); Array.Sort(m_alphaKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white; float a = 1f;
            var ck = m_colorKeys; var ak = m_alphaKeys;
            if (ck.Length > 0)
            {
                c = ck[ck.Length - 1].color;
                if (time <= ck[0].time) c = ck[0].color;
                else
                    for (int i = 0; i < ck.Length - 1; i++)
                        if (time < ck[i + 1].time)
                        {
                            float span = ck[i + 1].time - ck[i].time;
                            c = mode == GradientMode.Fixed ? ck[i + 1].color : Color.LerpUnclamped(ck[i].color, ck[i + 1].color, span > 0f ? (time - ck[i].time) / span : 1f);
                            break;
                        }
            }
            if (ak.Length > 0)
            {
                a = ak[ak.Length - 1].alpha;
                if (time <= ak[0].time) a = ak[0].alpha;
                else
                    for (int i = 0; i < ak.Length - 1; i++)
                        if (time < ak[i + 1].time)
                        {
                            float span = ak[i + 1].time - ak[i].time;
                            a = mode == GradientMode.Fixed ? ak[i + 1].alpha : Mathf.LerpUnclamped(ak[i].alpha, ak[i + 1].alpha, span > 0f ? (time - ak[i].time) / span : 1f);
                            break;
                        }
            }
            c.a = a;
            return c;
        }
    }
}
