// Stand-in for RSG promises: IPromise<T> and Promise<T>, a promise that carries a value.
using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// RSG's IPromise&lt;T&gt; also has value-transforming Then overloads taking a Func, Finally
    /// and Progress, which are missing here.
    /// </summary>
    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done(Action<T> onResolved);
        void Done();
    }

    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> _resolveHandlers = new List<Action<T>>();
        private readonly List<Action<Exception>> _rejectHandlers = new List<Action<Exception>>();
        private T _value;
        private Exception _rejection;

        public PromiseState CurState { get; private set; }

        /// <summary>
        /// Only a plain constructor; RSG's Promise&lt;T&gt; also has one that takes a resolver
        /// callback.
        /// </summary>
        public Promise()
        {
        }

        public void Resolve(T value)
        {
            Settle(PromiseState.Resolved, value, null);
            foreach (var handler in _resolveHandlers)
            {
                handler(value);
            }
            ClearHandlers();
        }

        public void Reject(Exception exception)
        {
            Settle(PromiseState.Rejected, default, exception);
            foreach (var handler in _rejectHandlers)
            {
                handler(exception);
            }
            ClearHandlers();
        }

        public IPromise Then(Action<T> onResolved)
        {
            var result = new Promise();
            Subscribe(value => result.RunThenResolve(() => onResolved?.Invoke(value)), result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Subscribe(_ => result.Resolve(), exception => result.RunThenResolve(() => onRejected(exception)));
            return result;
        }

        public void Done(Action<T> onResolved)
        {
            Then(onResolved).Catch(exception => Promise.PropagateUnhandledException(this, exception));
        }

        public void Done()
        {
            Catch(exception => Promise.PropagateUnhandledException(this, exception));
        }

        private void Settle(PromiseState state, T value, Exception rejection)
        {
            if (CurState != PromiseState.Pending)
            {
                // As in Promise, RSG throws PromiseStateException here rather than
                // InvalidOperationException.
                throw new InvalidOperationException($"Attempt to settle a promise that is already {CurState}.");
            }
            CurState = state;
            _value = value;
            _rejection = rejection;
        }

        private void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (CurState == PromiseState.Resolved)
            {
                onResolved(_value);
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
