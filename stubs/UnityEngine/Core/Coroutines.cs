// Stand-in for the Unity engine: coroutines (Coroutine and its scheduler) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    /// <summary>
    /// Unity's AsyncOperation also offers progress, priority, allowSceneActivation and a completed
    /// event; this stub has only isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Finish()
        {
            isDone = true;
        }
    }

    // A running coroutine: a stack of iterators (nested ones on top) and what the top one waits for.
    // Each frame the scheduler resumes it after Update (or at the end of the frame for
    // WaitForEndOfFrame) once the wait is over; a wait always lasts into a later frame, except a
    // nested iterator, finished coroutine or custom instruction that is already satisfied.
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _frame;
        private bool _atEndOfFrame;
        private double _until;
        internal bool _done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _running.Add(coroutine);
            coroutine.Continue(false, false);
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner) => _running.ForEach(c => c._done |= c._owner == owner);

        internal static void Reset() => _running.Clear();

        internal static void Run(bool endOfFrame)
        {
            foreach (var coroutine in _running.ToArray())
            {
                coroutine.Continue(endOfFrame, true);
            }
            _running.RemoveAll(c => c._done);
        }

        // Exceptions from the routine or its wait end the coroutine and are printed.
        private void Continue(bool endOfFrame, bool wait)
        {
            try
            {
                if (!_done && (!wait || Ready(endOfFrame)))
                {
                    Resume(endOfFrame);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                _done = true;
            }
        }

        private bool Ready(bool endOfFrame)
        {
            if (_wait is WaitForEndOfFrame)
            {
                return endOfFrame && (Time.frameCount > _frame || !_atEndOfFrame);
            }
            if (endOfFrame || Time.frameCount <= _frame)
            {
                return false;
            }
            switch (_wait)
            {
                case WaitForSeconds _: return Time._time >= _until;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other._done;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        private void Resume(bool endOfFrame)
        {
            _wait = null;
            while (!_done)
            {
                if (!_owner || !_owner.gameObject.activeInHierarchy)
                {
                    _done = true;
                    return;
                }
                var top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                var current = top.Current;
                if (current is CustomYieldInstruction custom ? !custom.keepWaiting
                    : current is Coroutine other ? other._done
                    : current is AsyncOperation operation && operation.isDone)
                {
                    continue;
                }
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = current;
                _frame = Time.frameCount;
                _atEndOfFrame = endOfFrame;
                _until = current is WaitForSeconds seconds ? Time._time + seconds._seconds : 0;
                return;
            }
        }
    }
}
