using System;
using System.Collections.Generic;
using MideRel.Utils;
using UnityEngine;

namespace Assets.Core.MideRel.Utils
{
    /// <summary>
    /// Utility for dealing with multithreading issues.
    /// </summary>
    public static class ThreadUtil
    {
        /// <summary>
        /// Enqueues action that will be executed after next Unity's Update
        /// </summary>
        /// <param name="action"></param>
        public static void CallOnMainThread(Action action)
        {
            if ( action == null )
                return;

            // Other threads may enqueue while the main thread dequeues, so both sides lock the
            // queue.
            lock ( ActionQueue )
                ActionQueue.Enqueue(action);
        }

        private static readonly Queue<Action> ActionQueue = new Queue<Action>();
        
        static ThreadUtil()
        {
            // The subscription is made on first use of ThreadUtil, so queued actions run only once
            // the helper object exists.
            global::MideRel.Utils.DalbeNia.HelperGameObject.OnUpdateFrame += OnUpdateFrame;
        }
        
        private static void OnUpdateFrame()
        {
            // Actions run in FIFO order, and any queued during this loop also run in the same
            // frame.
            while (ActionQueue.Count > 0)
            {
                Action action;
                lock ( ActionQueue )
                    action = ActionQueue.Dequeue();
                action.SafeInvoke();
            }
        }
    }
}
