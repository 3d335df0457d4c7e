using System;
using System.Collections.Generic;

using UnityEngine;

namespace SQLiter
{
    public class LoomManager : MonoBehaviour
    {
        /// <summary>
        /// Lets work started on other threads be run later on Unity's main thread.
        /// </summary>
        public interface ILoom
        {
            void QueueOnMainThread(Action action);
        }

        /// <summary>
        /// Used when no manager exists, before Awake or after OnDestroy; queued actions are
        /// dropped.
        /// </summary>
        private class NullLoom : ILoom
        {
            public void QueueOnMainThread(Action action)
            {
            }
        }
        private class LoomDispatcher : ILoom
        {
            private readonly List<Action> actions = new List<Action>();
            public void QueueOnMainThread(Action action)
            {
                lock (actions)
                {
                    actions.Add(action);
                }
            }
            public void Update()
            {
                Action[] temp = null;
                // Copy and clear under the lock, then run outside it; an action queued while these
                // run waits for the next frame.
                lock (actions)
                {
                    temp = actions.ToArray();
                    actions.Clear();
                }

                foreach (Action action in temp)
                {
                    action();
                }
            }
        }

        static NullLoom _nullLoom = new NullLoom();
        static LoomDispatcher _loom;                
        public static ILoom Loom
        {
            get
            {
                if(_loom != null)
                {
                    return _loom;
                }
                return _nullLoom;
            }
        }

        void Awake()
        {
            // Each Awake replaces the dispatcher, and actions still queued in the old one are
            // lost.
            _loom = new LoomDispatcher();
        }

        void OnDestroy()
        {
            _loom = null;
        }

        void Update()
        {
            if(Application.isPlaying == true)
            {
                _loom.Update();
            }
        }
    }
}
