// Stand-in of UnityEngine.Events: listeners called in order, each exception logged.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (Delegate d in calls.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Engine.LogException(e.InnerException);
                }
            }
        }

        /// <summary>A copy with its own list of listeners, for Instantiate.</summary>
        internal UnityEventBase Copy()
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            // Listeners added at run time are copied too; Unity's Instantiate keeps only the
            // persistent listeners.
            e.calls = new List<Delegate>(calls);
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => InvokeAll();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}
