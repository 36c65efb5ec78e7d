// Stand-in for the Unity engine: MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator m_routine;
        internal readonly MonoBehaviour m_owner;
        internal bool m_done;
        internal float m_resumeTime;
        internal Coroutine m_waitFor;
        internal int m_lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            m_lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch
            {
                m_done = true;
                throw;
            }
            if (!more)
            {
                m_done = true;
                return;
            }
            object current = m_routine.Current;
            m_waitFor = null;
            m_resumeTime = 0;
            if (current is WaitForSeconds) m_resumeTime = Time.time + ((WaitForSeconds)current).m_seconds;
            else if (current is Coroutine) m_waitFor = (Coroutine)current;
            else if (current is IEnumerator) m_waitFor = m_owner.StartCoroutine((IEnumerator)current);
        }

        internal bool Ready
        {
            get { return !m_done && m_lastFrame != Time.frameCount && Time.time >= m_resumeTime && (m_waitFor == null || m_waitFor.m_done); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        readonly List<KeyValuePair<string, float>> m_invokes = new List<KeyValuePair<string, float>>();

        /// <summary>Runs the routine at once up to its first yield, then each frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            m_coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines)
            {
                if (ReferenceEquals(c.m_routine, routine)) c.m_done = true;
            }
        }

        /// <summary>
        /// As in Unity, a name stops only coroutines that were started by that name. Every coroutine here is
        /// started from an IEnumerator, so none carries a name to match.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines) c.m_done = true;
        }

        public void Invoke(string methodName, float time)
        {
            m_invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (!IsAlive) return;
                if (c.Ready) c.Advance();
            }
            m_coroutines.RemoveAll(c => c.m_done);
            foreach (KeyValuePair<string, float> invoke in m_invokes.ToArray())
            {
                if (!IsAlive || Time.time < invoke.Value) continue;
                m_invokes.Remove(invoke);
                MethodInfo method = StandIn.FindMethod(GetType(), invoke.Key);
                if (method != null) method.Invoke(this, null);
            }
        }
    }
}
