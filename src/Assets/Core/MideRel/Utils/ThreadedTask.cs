using System;
using RSG;
using UnityEngine;

namespace Assets.Core.MideRel.Utils
{
    /// <summary>
    /// Performs a specific task in a separate thread, then resolves a promise on the main thread.
    /// </summary>
    public class ThreadedTask<T>  where T : class
    {
        public Exception Error => _error;

        public T Result => _result;

        /// <param name="action">Task to perform in thread.</param>
        /// <param name="runOnUnityThread">If true, the promise is resolved or rejected on the Unity main thread. True by default.</param>
        public ThreadedTask(Func<T> action, bool runOnUnityThread = true)
        {
            if ( action == null )
                throw new Exception("Delegate to perform can not be null!");

            _action = action;
            _runOnUnityThread = runOnUnityThread;
        }

        /// <summary>
        /// Runs given delegate on thread, and if error occurs it goes through promise.
        /// Throws exception if promise is null, or is already running, so don't run the same thing many times!
        /// </summary>
        /// <param name="promise">A promise to keep</param>
        /// <param name="timeout">Timeout timer in seconds</param>
        public void Run(Promise<T> promise, float timeout = 10f)
        {
            if ( promise == null )
                throw new Exception("Can't run threaded task on null promise!");

            if ( _coroutine != null )
                throw new Exception("Attempted to run threaded task while it's already running.");

            _result = null;
            _error = null;
            // StartCoroutine is a Unity call, so Run must be called from the main thread.
            _coroutine = global::MideRel.Utils.DalbeNia.HelperGameObject.StartCoroutine(RunInternal(promise, timeout));
        }

        private System.Collections.IEnumerator RunInternal(Promise<T> promise, float timeout)
        {
            // For example, a timeout of 0.5 becomes 1 second and 300 becomes 100.
            timeout = Mathf.Clamp(timeout, 1f, 100f);
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    // The worker writes only _result or _error; the coroutine polls both fields
                    // each frame.
                    _result = _action();
                }
                catch ( Exception e )
                {
                    _error = e;
                }
            });
            thread.Start();
            // The first check waits a frame, so Run has stored _coroutine before it is cleared below.
            yield return null;
            // Real time keeps running when Time.timeScale is 0, so a paused game still times out.
            float stopTime = Time.realtimeSinceStartup + timeout;
            // A null result does not end the wait early; the loop then runs until the thread
            // finishes or time runs out.
            while ( thread.IsAlive && _error == null && _result == null )
            {
                if ( Time.realtimeSinceStartup >= stopTime )
                {
                    // .NET cannot abort a thread: the worker runs on and its outcome is ignored.
                    _error = new Exception("Threaded task timed out.");
                    break;
                }
                // Check again on the next frame.
                yield return null;
            }

            if ( _error != null )
            {
                if ( _runOnUnityThread )
                {
                    ThreadUtil.CallOnMainThread(() => { promise.Reject(_error); });
                }
                else
                {
                    promise.Reject(_error);
                }
            }
            else
            {
                if ( _runOnUnityThread )
                {
                    ThreadUtil.CallOnMainThread(() => { promise.Resolve(_result); });
                }
                else
                {
                    promise.Resolve(_result);
                }
            }

            // Clearing this lets Run be called again once the promise has been settled.
            _coroutine = null;
        }

        private Coroutine _coroutine;

        private readonly Func<T> _action;

        private bool _runOnUnityThread;

        private Exception _error;

        private T _result;
    }
}
