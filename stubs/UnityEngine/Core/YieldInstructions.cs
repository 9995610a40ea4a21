// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds (scaled time),
// WaitForEndOfFrame, WaitForFixedUpdate, Coroutine and AsyncOperation (progress, isDone,
// allowSceneActivation), as the coroutine scheduler reads them.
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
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
