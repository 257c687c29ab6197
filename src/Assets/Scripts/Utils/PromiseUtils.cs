/*
 * Wraps Unity coroutines in RSG promises. There are waits for a condition, for a number of frames
 * and for a duration. Each public method builds a Promise whose resolver is handed to a private
 * coroutine. The coroutine runs either on a given MonoBehaviour or on HelperGameObject. It calls
 * resolve when done, and for condition waits it calls reject on timeout. A static flag makes the
 * unhandled-exception logger register at most once.
 */
using System;
using System.Collections;
using System.Diagnostics;
using MideRel.Utils.DalbeNia;
using RSG;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Utils
{
    public static class PromiseUtils
    {
        /// <summary>
        /// Guards against adding the logging handler to Promise.UnhandledException more than once.
        /// Repeat calls would otherwise log each error several times.
        /// </summary>
        private static bool _didRegisterToUnhandledExceptions;
        
        public static void ListenToUnhandledPromiseExceptions()
        {
            if (_didRegisterToUnhandledExceptions)
            {
                return;
            }
            
            Promise.UnhandledException += (sender, args) => 
                Debug.LogErrorFormat("Caught unhandled promise exception on object {0}! Exception:\n{1}", sender, args.Exception);
            _didRegisterToUnhandledExceptions = true;
        }

	    public static IPromise WaitForCondition(this MonoBehaviour monoBehaviour, Func<bool> condition, float timeout = 5f, bool shouldReject = true)
	    {
	        // A zero or negative timeout throws at the call, before any promise exists.
	        if (timeout <= 0)
	        {
	            throw new Exception("Timeout must be positive number");
	        }

            // The coroutine runs on the given behaviour. If that object is destroyed or
            // deactivated, the coroutine stops and the promise is never settled.
            return new Promise((resolve, reject) =>
            {
                // If the condition already holds, the promise resolves at once and no coroutine is
                // started.
                if (condition.Invoke())
                {
                    resolve.Invoke();
                    return;
                }
                // The stack trace is captured here so that a timeout error shows the caller's
                // stack, not the coroutine's.
                var stacktraceSnapshot = new StackTrace();

                monoBehaviour.StartCoroutine(InternalWaitForCondition(condition, resolve, reject, timeout, stacktraceSnapshot, shouldReject));
            });
	    }
        
        public static IPromise WaitForCondition(Func<bool> condition, float timeout = 5f, bool shouldReject = true)
        {
            if (timeout <= 0)
            {
                throw new Exception("Timeout must be positive number");
            }

            return new Promise((resolve, reject) =>
            {
                if (condition.Invoke())
                {
                    resolve.Invoke();
                    return;
                }
                
                var stacktraceSnapshot = new StackTrace();
                HelperGameObject.StartCoroutine(InternalWaitForCondition(condition, resolve, reject, timeout, stacktraceSnapshot, shouldReject));
            });
        }

	    private static IEnumerator InternalWaitForCondition(Func<bool> condition, Action actionToInvoke, Action<Exception> reject, float timeout, StackTrace stacktraceSnapshot, bool shouldReject = true)
	    {
	        if (actionToInvoke == null || timeout <= 0)
	        {
	            yield break;
	        }

	        // The deadline uses real time, so it is not affected by Time.timeScale. With timeout 5
	        // at realtime 12.0, rejection comes on the first frame at or after 17.0.
	        var timeoutTime = Time.realtimeSinceStartup + timeout;
	        while (!condition())
	        {
	            if (Time.realtimeSinceStartup >= timeoutTime)
	            {
	                // When shouldReject is false, a timeout ends the coroutine without resolving
	                // or rejecting, and the promise stays pending.
	                if (shouldReject)
	                {
	                    reject.SafeInvoke(new Exception(
	                    $"InternalWaitForCondition Timed out\n" +
	                    $"Stacktrace: {stacktraceSnapshot}"));
	                }
                    yield break;
	            }
	            // The condition is polled once per frame.
	            yield return null;
	        }

	        actionToInvoke.SafeInvoke();
	    }

        public static IPromise WaitForEndOfFrame(int frameAmount = 1)
        {
            // Counts below one are raised to one. For example, 0 and -3 both wait a single frame.
            frameAmount = Mathf.Max(1, frameAmount);
            
            return new Promise((resolve, reject) =>
	        {
	            HelperGameObject.StartCoroutine(InternalWaitForEndOfFrameCoroutine(resolve, frameAmount));
	        });
        }

        private static IEnumerator InternalWaitForEndOfFrameCoroutine(Action callback, int frameAmount = 1)
        {
            for (var waitAmountIndex = 0; waitAmountIndex < frameAmount; waitAmountIndex++)
            {
                // Each `yield return null` resumes on the next frame's update, not at end of
                // frame.
                yield return null;
            }
            
            callback.SafeInvoke();
        }
        
        public static IPromise WaitFor(this MonoBehaviour monoBehaviour, float duration)
        {
            return new Promise((resolve, reject) =>
            {
                monoBehaviour.StartCoroutine(InternalWaitFor(duration, resolve));
            });
        }
        
        public static IPromise WaitFor(float duration)
        {
            return new Promise((resolve, reject) =>
            {
                HelperGameObject.StartCoroutine(InternalWaitFor(duration, resolve));
            });
        }
        
        private static IEnumerator InternalWaitFor(float duration, Action callback)
        {
            // The callback fires once this yield instruction completes. The promise has no reject
            // path.
            yield return new WaitForSecondsRealTime(duration);
            callback.SafeInvoke();
        }
    }
}
