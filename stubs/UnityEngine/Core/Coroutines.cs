// Stands in for Unity's coroutine scheduler and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // Unscaled time; the stand-in has no time scale, so it waits like WaitForSeconds.
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Ready, NextFrame, Seconds, Realtime, EndOfFrame, Child, Async }

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        internal Wait m_wait;
        internal int m_waitFrame;
        internal long m_waitStamp;
        internal double m_until;
        internal AsyncOperation m_async;
        internal Coroutine m_nested;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_all = new List<Coroutine>();
        static long s_stamp;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            co.m_methodName = methodName;
            s_all.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                bool more;
                try
                {
                    more = co.m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_routine.Current;
                co.m_waitFrame = Time.frameCount;
                co.m_waitStamp = s_stamp++;
                co.m_wait = Coroutine.Wait.NextFrame;
                if (y is WaitForSeconds)
                {
                    co.m_wait = Coroutine.Wait.Seconds;
                    co.m_until = Time.s_time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForSecondsRealtime)
                {
                    co.m_wait = Coroutine.Wait.Realtime;
                    co.m_until = Time.s_unscaledTime + ((WaitForSecondsRealtime)y).waitTime;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.m_wait = Coroutine.Wait.EndOfFrame;
                }
                else if (y is AsyncOperation)
                {
                    co.m_wait = Coroutine.Wait.Async;
                    co.m_async = (AsyncOperation)y;
                }
                else if (y is Coroutine)
                {
                    Coroutine child = (Coroutine)y;
                    if (!child.m_done)
                    {
                        co.m_wait = Coroutine.Wait.Child;
                        child.m_waiters.Add(co);
                    }
                }
                else if (y is IEnumerator)
                {
                    Coroutine child = new Coroutine();
                    child.m_owner = co.m_owner;
                    child.m_routine = (IEnumerator)y;
                    s_all.Add(child);
                    co.m_nested = child;
                    co.m_wait = Coroutine.Wait.Child;
                    child.m_waiters.Add(co);
                    Step(child);
                    if (child.m_done)
                    {
                        continue;
                    }
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_all.Remove(co);
            Coroutine[] waiters = co.m_waiters.ToArray();
            co.m_waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (!w.m_done && w.m_wait == Coroutine.Wait.Child)
                {
                    w.m_nested = null;
                    w.m_wait = Coroutine.Wait.Ready;
                    Step(w);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_all.ToArray())
            {
                if (!co.m_done && (object)co.m_owner == owner && match(co))
                {
                    Kill(co);
                }
            }
        }

        static void Kill(Coroutine co)
        {
            co.m_done = true;
            s_all.Remove(co);
            co.m_waiters.Clear();
            if (co.m_nested != null && !co.m_nested.m_done)
            {
                Kill(co.m_nested);
            }
        }

        // After Update: yield null, WaitForSeconds, AsyncOperation. At the end of the frame: WaitForEndOfFrame.
        internal static void ResumeAfterUpdate() { Resume(false); }
        internal static void ResumeEndOfFrame() { Resume(true); }

        static void Resume(bool endOfFrame)
        {
            long phase = s_stamp;
            int frame = Time.frameCount;
            foreach (Coroutine co in s_all.ToArray())
            {
                if (co.m_done || co.m_waitStamp >= phase)
                {
                    continue;
                }
                bool go = false;
                switch (co.m_wait)
                {
                    case Coroutine.Wait.EndOfFrame: go = endOfFrame; break;
                    case Coroutine.Wait.NextFrame: go = !endOfFrame && co.m_waitFrame < frame; break;
                    case Coroutine.Wait.Seconds: go = !endOfFrame && co.m_waitFrame < frame && Time.s_time >= co.m_until - 1e-9; break;
                    case Coroutine.Wait.Realtime: go = !endOfFrame && co.m_waitFrame < frame && Time.s_unscaledTime >= co.m_until - 1e-9; break;
                    case Coroutine.Wait.Async: go = !endOfFrame && co.m_waitFrame < frame && co.m_async.isDone; break;
                }
                if (go)
                {
                    co.m_wait = Coroutine.Wait.Ready;
                    Step(co);
                }
            }
        }

        internal static void Clear()
        {
            s_all.Clear();
            s_stamp = 0;
        }
    }
}
