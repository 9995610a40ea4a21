// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds (scaled time),
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, Coroutine and
// AsyncOperation (progress, isDone, allowSceneActivation), as the coroutine scheduler reads them.
using System;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            until = Time.realtimeSinceStartup + time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string methodName;
        internal bool finished;
        internal object waitingOn;
        internal float waitUntil;
        internal int waitFrame;

        internal Coroutine()
        {
        }
    }

    // An operation that completes over frames. The engine calls Tick once a frame while it is pending
    // (scene loading); other stand-ins (web requests) subclass it and override isDone/progress.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        private bool allowActivation = true;

        public AsyncOperation()
        {
        }

        public virtual bool isDone
        {
            get { return done; }
        }

        public virtual float progress
        {
            get { return done ? 1f : progressValue; }
        }

        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }

        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        // Advances one frame; returns true once the operation is done.
        internal virtual bool Tick()
        {
            return isDone;
        }

        internal void Complete()
        {
            done = true;
            progressValue = 1f;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}
