// Stand-in for UnityEngine.Events.UnityEventBase: the listener list shared by all UnityEvents.
// Invoke calls the listeners present when it starts, in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            listeners.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }
    }
}
