using System;
using UnityEngine;

public static class ActionExtensions
{
    /// <summary>
    /// Safely call an Action if it isn't null, with an option to disable the Try{} for faster stack traces.
    /// </summary>
    /// <param name="action">Action to invoke</param>
    /// <param name="useTryCatch">Optional. Use try { } so the entire event list gets called even if 1 throws ex. Has a small performance hit.</param>
    public static void SafeInvoke(this Action action, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch);
    }

    /// <summary>
    /// Safely call an Action if it isn't null, with an option to disable the Try{} for faster stack traces.
    /// </summary>
    /// <param name="action">Action to invoke</param>
    /// <param name="parameter">Func to invoke parameter</param>
    /// <param name="useTryCatch">Optional. Use try { } so the entire event list gets called even if 1 throws ex. Has a small performance hit.</param>
    public static void SafeInvoke<T>(this Action<T> action, T parameter, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter);
    }

    /// <summary>
    /// Safely call an Action if it isn't null, with an option to disable the Try{} for faster stack traces.
    /// </summary>
    /// <param name="action">Action to invoke</param>
    /// <param name="parameter1">Func to invoke parameter</param>
    /// <param name="parameter2">Func to invoke parameter</param>
    /// <param name="useTryCatch">Optional. Use try { } so the entire event list gets called even if 1 throws ex. Has a small performance hit.</param>
    public static void SafeInvoke<T, J>(this Action<T, J> action, T parameter1, J parameter2, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2);
    }

    /// <summary>
    /// Safely call an Action if it isn't null, with an option to disable the Try{} for faster stack traces.
    /// </summary>
    /// <param name="action">Action to invoke</param>
    /// <param name="parameter1">Func to invoke parameter</param>
    /// <param name="parameter2">Func to invoke parameter</param>
    /// <param name="parameter3">Func to invoke parameter</param>
    /// <param name="useTryCatch">Optional. Use try { } so the entire event list gets called even if 1 throws ex. Has a small performance hit.</param>
    public static void SafeInvoke<T, J, K>(this Action<T, J, K> action, T parameter1, J parameter2, K parameter3, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2, parameter3);
    }

    /// <summary>
    /// Safely call an Action if it isn't null, with an option to disable the Try{} for faster stack traces.
    /// </summary>
    /// <param name="action">Action to invoke</param>
    /// <param name="parameter1">Func to invoke parameter</param>
    /// <param name="parameter2">Func to invoke parameter</param>
    /// <param name="parameter3">Func to invoke parameter</param>
    /// <param name="parameter4">Func to invoke parameter</param>
    /// <param name="useTryCatch">Optional. Use try { } so the entire event list gets called even if 1 throws ex. Has a small performance hit.</param>
    public static void SafeInvoke<T, J, K, Q>(this Action<T, J, K, Q> action, T parameter1, J parameter2, K parameter3, Q parameter4, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2, parameter3, parameter4);
    }

    /// <summary>
    /// Every call allocates the params array and boxes value-type arguments. DynamicInvoke goes
    /// through reflection, so this is slower than a direct invoke even without try/catch.
    /// </summary>
    private static void SafeInvokeLogic(Delegate action, bool useTryCatch, params object[] actionParameters)
    {
        //Check if we have any delgates
        if (action == null)
        {
            // A null delegate means no subscribers, and the call does nothing.
            return;
        }

        //Check if we are using fast stack rendering
        if (!useTryCatch)
        {
            // Here the first throwing listener stops the rest, and its exception arrives wrapped
            // in a TargetInvocationException.
            action.DynamicInvoke(actionParameters);
            return;
        }

        //Loop over all actions
        var actionList = action.GetInvocationList();
        for (var i = 0; i < actionList.Length; i++)
        {
            var thisIdx = actionList[i];
            try
            {
                thisIdx.DynamicInvoke(actionParameters);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so the caller never sees it. The listener's
                // own exception is the InnerException of e. Target is null for static methods.
                Debug.LogError(string.Format("SafeInvokeLogic encountered an exception at '{0}.{1}:\n\n{2}", thisIdx.Target, thisIdx.Method, e));
            }
        }
    }
}
