// Stands in for Unity's UnityEvent and UnityAction: listener lists invoked in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time (scene wiring uses AddListener too).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_listeners = new List<Delegate>();

        protected void Add(Delegate listener)
        {
            if (listener != null)
            {
                m_listeners.Add(listener);
            }
        }

        // Removes every registration of an equal delegate, as Unity does.
        protected void Remove(Delegate listener)
        {
            m_listeners.RemoveAll(l => l.Equals(listener));
        }

        /// <summary>A copy, so listeners added or removed during Invoke take effect next time.</summary>
        protected Delegate[] Snapshot()
        {
            return m_listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
