// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityEvent<T0,T1>, UnityAction delegates).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners stand for both the inspector's persistent calls and runtime AddListener calls: Instantiate copies them all.
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // A snapshot, so a listener may add or remove listeners while the event runs.
        protected Delegate[] Calls
        {
            get { return listeners.ToArray(); }
        }

        // The copy Instantiate makes: same listeners, a listener's target object mapped to its clone.
        internal UnityEventBase CloneWith(Func<object, object> remapTarget)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>();
            foreach (Delegate d in listeners)
            {
                object target = remapTarget(d.Target);
                if (!ReferenceEquals(target, d.Target) && !d.Method.IsStatic && d.GetInvocationList().Length == 1)
                {
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                }
                else
                {
                    copy.listeners.Add(d);
                }
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Calls)
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls)
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Calls)
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
