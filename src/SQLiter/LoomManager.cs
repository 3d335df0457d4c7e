/*
 * Lets code on other threads queue actions to run on Unity's main thread. Loom hands out a
 * dispatcher that adds actions to a locked list, and each manager's Update drains and runs them.
 * While no manager exists, Loom returns a do-nothing instance and queued actions are dropped.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SQLiter
{
    public class LoomManager : MonoBehaviour
    {
        public interface ILoom
        {
            void QueueOnMainThread(Action action);
        }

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
                lock (actions)
                {
                    // Copies and clears under the lock, then runs outside it, so an action may
                    // queue more work without blocking; that work runs on the next drain.
                    temp = actions.ToArray();
                    actions.Clear();
                }

                foreach (Action action in temp)
                {
                    // If an action throws, the rest of this batch never runs, because the list was
                    // already cleared.
                    action();
                }
            }
        }

        static NullLoom _nullLoom = new NullLoom();
        static LoomDispatcher _loom;                
        /// <summary>
        /// Counts the live managers sharing the dispatcher.
        /// </summary>
        static int managers;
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
            // Every manager shares one dispatcher, made by the first and dropped with the last, so
            // no queued action is lost while one of them lives.
            if (_loom == null)
            {
                _loom = new LoomDispatcher();
            }
            managers++;
        }

        void OnDestroy()
        {
            if (--managers == 0)
            {
                _loom = null;
            }
        }

        void Update()
        {
            if(Application.isPlaying == true)
            {
                // With several managers, each one's Update drains the same dispatcher, so actions
                // run on whichever manager updates first in the frame.
                _loom.Update();
            }
        }
    }
}
