// Engine stand-in internals (no Unity name): runs coroutines (null / numbers = next frame, WaitForSeconds in
// scaled time, WaitForEndOfFrame, WaitForFixedUpdate, a nested Coroutine, a yielded IEnumerator run nested,
// an AsyncOperation until done) and Invoke/InvokeRepeating.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    internal static class Scheduler
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly object EndOfFrame = new object();
        private static readonly object FixedStep = new object();
        private static readonly object NextFrame = new object();
        private static readonly object Seconds = new object();

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = methodName;
            running.Add(co);
            Step(co);
            return co;
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            running.Remove(co);
        }

        // Runs the routine up to its next wait.
        private static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more || co.finished)
                {
                    Finish(co);
                    return;
                }
                object y = co.routine.Current;
                co.waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds)
                {
                    co.waitingOn = Seconds;
                    co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.waitingOn = EndOfFrame;
                    co.waitFrame = Runtime.InFrame && !Runtime.EndOfFramePassed ? Time.frameCount : Time.frameCount + 1;
                }
                else if (y is WaitForFixedUpdate)
                {
                    co.waitingOn = FixedStep;
                }
                else if (y is Coroutine)
                {
                    co.waitingOn = y;
                }
                else if (y is AsyncOperation)
                {
                    co.waitingOn = y;
                }
                else if (y is IEnumerator)
                {
                    Coroutine child = Start(co.owner, (IEnumerator)y, null);
                    if (child.finished)
                    {
                        continue;
                    }
                    co.waitingOn = child;
                }
                else
                {
                    co.waitingOn = NextFrame;
                }
                return;
            }
        }

        private static bool Alive(Coroutine co)
        {
            return !co.finished && !co.owner.destroyed && co.owner.gameObjectInternal.activeInHierarchy;
        }

        private static void Resume(System.Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.finished)
                {
                    continue;
                }
                if (!Alive(co))
                {
                    Finish(co);
                    continue;
                }
                if (ready(co))
                {
                    Step(co);
                }
            }
        }

        internal static void ResumeFrame()
        {
            Resume(co =>
            {
                if (co.waitingOn == NextFrame)
                {
                    return Time.frameCount >= co.waitFrame;
                }
                if (co.waitingOn == Seconds)
                {
                    return Time.frameCount >= co.waitFrame && Time.time >= co.waitUntil;
                }
                Coroutine nested = co.waitingOn as Coroutine;
                if (nested != null)
                {
                    return nested.finished;
                }
                AsyncOperation op = co.waitingOn as AsyncOperation;
                return op != null && op.isDone;
            });
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(co => co.waitingOn == EndOfFrame && Time.frameCount >= co.waitFrame);
        }

        internal static void ResumeFixed()
        {
            Resume(co => co.waitingOn == FixedStep && Time.frameCount >= co.waitFrame);
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                Finish(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.Where(c => c.owner == owner && c.routine == routine).ToList())
            {
                Finish(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.Where(c => c.owner == owner && c.methodName == methodName).ToList())
            {
                Finish(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.Where(c => ReferenceEquals(c.owner, owner)).ToList())
            {
                Finish(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static void ResumeInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (!invokes.Contains(i) || Time.time < i.time)
                {
                    continue;
                }
                if (i.rate > 0f)
                {
                    i.time += i.rate;
                }
                else
                {
                    invokes.Remove(i);
                }
                Messages.Send(i.owner, i.method, null);
            }
        }

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
