// Stand-in for RSG promises: IPromise and Promise, settled synchronously as RSG does.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    /// <summary>
    /// Only these four members exist here; RSG's IPromise also has Then overloads that chain
    /// promises, Finally, Progress, and static helpers such as Promise.All.
    /// </summary>
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done(Action onResolved);
        void Done();
    }

    public class Promise : IPromise
    {
        // Raised for a rejection that reaches Done with nobody to catch it.
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private readonly List<Action> _resolveHandlers = new List<Action>();
        private readonly List<Action<Exception>> _rejectHandlers = new List<Action<Exception>>();
        private Exception _rejection;

        public PromiseState CurState { get; private set; }

        public Promise()
        {
        }

        // An exception thrown by the resolver rejects the promise.
        public Promise(Action<Action, Action<Exception>> resolver)
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception e)
            {
                Reject(e);
            }
        }

        internal static void PropagateUnhandledException(object sender, Exception exception)
        {
            UnhandledException?.Invoke(sender, new ExceptionEventArgs(exception));
        }

        public void Resolve()
        {
            Settle(PromiseState.Resolved, null);
            foreach (var handler in _resolveHandlers)
            {
                handler();
            }
            ClearHandlers();
        }

        public void Reject(Exception exception)
        {
            Settle(PromiseState.Rejected, exception);
            foreach (var handler in _rejectHandlers)
            {
                handler(exception);
            }
            ClearHandlers();
        }

        public IPromise Then(Action onResolved)
        {
            var result = new Promise();
            Subscribe(() => result.RunThenResolve(onResolved), result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(result.Resolve, exception => result.RunThenResolve(() => onRejected(exception)));
            return result;
        }

        public void Done(Action onResolved)
        {
            Then(onResolved).Catch(exception => PropagateUnhandledException(this, exception));
        }

        public void Done()
        {
            Catch(exception => PropagateUnhandledException(this, exception));
        }

        // Runs a handler and settles this promise by its outcome.
        internal void RunThenResolve(Action handler)
        {
            try
            {
                handler?.Invoke();
            }
            catch (Exception e)
            {
                Reject(e);
                return;
            }
            Resolve();
        }

        private void Settle(PromiseState state, Exception rejection)
        {
            if (CurState != PromiseState.Pending)
            {
                // RSG throws its own PromiseStateException here, not InvalidOperationException.
                throw new InvalidOperationException($"Attempt to settle a promise that is already {CurState}.");
            }
            CurState = state;
            _rejection = rejection;
        }

        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            if (CurState == PromiseState.Resolved)
            {
                onResolved();
            }
            else if (CurState == PromiseState.Rejected)
            {
                onRejected(_rejection);
            }
            else
            {
                _resolveHandlers.Add(onResolved);
                _rejectHandlers.Add(onRejected);
            }
        }

        private void ClearHandlers()
        {
            _resolveHandlers.Clear();
            _rejectHandlers.Clear();
        }
    }
}
