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

    /// <summary>
    /// Only isDone and completed exist here; Unity's AsyncOperation also has progress, priority and
    /// allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public virtual bool isDone { get { return m_isDone; } }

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
