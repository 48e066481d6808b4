// Stand-in for Unity's coroutines and yield instructions, resumed by the player loop at Unity's points in a frame.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;

        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public virtual bool isDone { get { return m_isDone; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>A running coroutine: what it waits for, and when the loop resumes it.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Condition, Done }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal Wait m_wait;
        internal float m_resumeAt;
        internal Func<bool> m_until;
        internal int m_frameStarted;
        internal Coroutine m_child;
        internal bool m_finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = MethodNameOf(routine);
        }

        static string MethodNameOf(IEnumerator routine)
        {
            // The compiler names a coroutine's class "<Method>d__N".
            string n = routine.GetType().Name;
            int end = n.IndexOf('>');
            return n.StartsWith("<") && end > 1 ? n.Substring(1, end - 1) : n;
        }

        internal bool IsWaitingFor(Wait point)
        {
            if (m_finished || m_wait != point) return false;
            switch (point)
            {
                case Wait.NextFrame: return m_frameStarted < Time.frameCount;
                case Wait.Seconds: return m_frameStarted < Time.frameCount && Time.time >= m_resumeAt;
                case Wait.Condition: return m_frameStarted < Time.frameCount && m_until();
                default: return true;
            }
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            if (m_finished) return;
            m_wait = Wait.None;
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, m_owner);
                Finish();
                return;
            }
            if (m_finished) return;
            if (!more)
            {
                Finish();
                return;
            }
            WaitFor(m_routine.Current);
        }

        void WaitFor(object current)
        {
            m_frameStarted = Time.frameCount;
            switch (current)
            {
                case null:
                    m_wait = Wait.NextFrame;
                    break;
                case WaitForSeconds w:
                    m_wait = Wait.Seconds;
                    m_resumeAt = Time.time + w.m_seconds;
                    break;
                case WaitForEndOfFrame _:
                    m_wait = Wait.EndOfFrame;
                    break;
                case WaitForFixedUpdate _:
                    m_wait = Wait.FixedUpdate;
                    break;
                case Coroutine other:
                    m_wait = Wait.Condition;
                    m_until = () => other.m_finished;
                    break;
                case AsyncOperation op:
                    m_wait = Wait.Condition;
                    m_until = () => op.isDone;
                    break;
                case CustomYieldInstruction custom:
                    m_wait = Wait.Condition;
                    m_until = () => !custom.keepWaiting;
                    break;
                case IEnumerator nested:
                    Coroutine child = m_owner.StartCoroutine(nested);
                    m_wait = Wait.Condition;
                    m_until = () => child == null || child.m_finished;
                    m_child = child;
                    break;
                default:
                    m_wait = Wait.NextFrame;
                    break;
            }
        }

        internal void Stop()
        {
            if (m_child != null) m_child.Stop();
            Finish();
        }

        void Finish()
        {
            m_finished = true;
            m_wait = Wait.Done;
            m_owner.m_coroutines.Remove(this);
        }
    }
}
