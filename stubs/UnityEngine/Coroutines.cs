// Stand-in for Unity's coroutine types (engine; not rebuilt): Coroutine, the yield instructions and AsyncOperation.
// A coroutine runs synchronously to its first yield; nested IEnumerators (and CustomYieldInstructions) run inline.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string method;
        internal bool done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        int m_waitFrame;
        double m_waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
        {
            this.owner = owner; this.root = root; this.method = method;
            m_stack.Push(root);
        }
        internal void Stop() => done = true;

        // Runs the routine until its next wait.
        internal void Step()
        {
            while (!done)
            {
                var top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = y;
                m_waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) m_waitUntil = Time.timeAsDouble + ws.m_Seconds;
                return;
            }
        }
        internal bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (m_wait)
            {
                case WaitForSeconds _: return Time.frameCount > m_waitFrame && Time.timeAsDouble >= m_waitUntil - 1e-6;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // WaitForFixedUpdate has no case of its own, so it falls to this default and
                // resumes on the next frame, whereas Unity resumes it after the next FixedUpdate
                // physics step, which can come zero or several times in one frame.
                default: return Time.frameCount > m_waitFrame;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.realtimeSinceStartupAsDouble + waitTime;
                if (Time.realtimeSinceStartupAsDouble < m_until - 1e-6) return true;
                m_until = -1;
                return false;
            }
        }
        public override void Reset() { m_until = -1; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;
        Action<AsyncOperation> m_completed;
        public bool isDone => m_isDone;
        public float progress => m_progress;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_isDone) value?.Invoke(this); else m_completed += value; }
            remove { m_completed -= value; }
        }
        internal void Finish()
        {
            m_progress = 1f; m_isDone = true;
            var c = m_completed; m_completed = null;
            if (c != null)
                foreach (Action<AsyncOperation> d in c.GetInvocationList())
                    try { d(this); } catch (Exception e) { Engine.LogException(e); }
        }
    }
}
