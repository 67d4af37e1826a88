// Stand-in for the Unity engine: MonoBehaviour and coroutines (nested IEnumerators, yield null, WaitForSeconds on
// scaled time, waiting on a Coroutine or an AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the IEnumerator forms of StartCoroutine and StopCoroutine exist here, whereas Unity's
    /// MonoBehaviour also has the string forms, StopCoroutine(Coroutine), StopAllCoroutines and
    /// Invoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;          // what the coroutine waits on (null: the next frame)
        internal int m_WaitFrame;        // the frame in which it began waiting
        internal float m_WaitUntilTime;  // for WaitForSeconds
        internal bool m_Done;

        internal void Finish() { m_Done = true; m_Stack.Clear(); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>The scheduler of all running coroutines, driven by Host.RunFrame.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Running)
                if (co.m_Owner == owner && co.m_Routine == routine) co.Finish();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_Running)
                if (ReferenceEquals(co.m_Owner, owner)) co.Finish();
        }

        internal static void Clear()
        {
            foreach (var co in s_Running) co.Finish();
            s_Running.Clear();
        }

        /// <summary>Resumes the coroutines whose wait is over (the frame's coroutine phase).</summary>
        internal static void RunFrame()
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.Finish(); continue; }
                if (Ready(co)) Step(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= co.m_WaitUntilTime;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone && Time.frameCount > co.m_WaitFrame;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        /// <summary>Runs the coroutine until its next wait; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine co)
        {
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    co.Finish();
                    Debug.LogException(ex);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                var cur = top.Current;
                co.m_WaitFrame = Time.frameCount;
                co.m_Wait = cur;
                switch (cur)
                {
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    case Coroutine other when other.m_Done:
                        continue;
                    case WaitForSeconds w:
                        co.m_WaitUntilTime = Time.time + w.m_Seconds;
                        return;
                    default:
                        return;
                }
            }
            co.m_Done = true;
            // A coroutine waiting on this one goes on in the same frame.
            foreach (var waiting in s_Running.ToArray())
                if (!waiting.m_Done && waiting.m_Wait == co) Step(waiting);
        }
    }
}
