// Stand-in for Unity's UnityEvent family (engine; not rebuilt): runtime listeners only (no persistent ones);
// a listener that throws is logged and the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        internal static void Run<TD>(List<TD> listeners, Action<TD> call)
        {
            // Every listener is called here even when its target is a destroyed Object, while
            // Unity skips such listeners.
            foreach (var l in listeners.ToArray())
                try { call(l); } catch (Exception e) { Engine.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_calls.Add(call); }
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke() => Run(m_calls, c => c());
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) m_calls.Add(call); }
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0) => Run(m_calls, c => c(arg0));
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0, T1>> m_calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { if (call != null) m_calls.Add(call); }
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0, T1 arg1) => Run(m_calls, c => c(arg0, arg1));
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0, T1, T2>> m_calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) { if (call != null) m_calls.Add(call); }
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Run(m_calls, c => c(arg0, arg1, arg2));
    }
}
