// Stand-in for DOTween: tweens, their eases, and their stepping by the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Four eases only; DOTween's Ease also has InQuad, InOutSine and many more, none of which can
    /// be set here.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack
    }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which is missing here.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started, killed;
        internal TweenCallback onComplete;

        // Takes the start value once the delay is over, as DOTween does.
        internal abstract void Startup();
        internal abstract void Apply(float eased);

        internal void Step(float deltaTime)
        {
            // The target was destroyed: stop silently.
            if (target == null)
            {
                killed = true;
                return;
            }

            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0)
                {
                    return;
                }
                deltaTime = -delay;
                delay = 0;
            }

            if (!started)
            {
                started = true;
                Startup();
            }

            elapsed += deltaTime;
            if (duration > 0 && (loops < 0 || elapsed < duration * loops))
            {
                var loop = (int) (elapsed / duration);
                var position = elapsed / duration - loop;
                Apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - position : position));
                return;
            }

            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
            killed = true;
            onComplete?.Invoke();
        }

        private float Evaluate(float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((back + 1) * t - back);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((back + 1) * t + back) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    // Every tween of the stand-in runs on a Vector3; float tweens use its x.
    public class Tweener : Tween
    {
        private readonly Func<Vector3> _getter;
        private readonly Action<Vector3> _setter;
        private Vector3 _start, _end;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.duration = duration;
            _getter = getter;
            _setter = setter;
            _end = endValue;
            DOTween.Add(this);
        }

        internal static Tweener Float(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(getter(), 0, 0), value => setter(value.x), new Vector3(endValue, 0, 0), duration);
        }

        internal override void Startup()
        {
            _start = _getter();
            if (relative)
            {
                _end += _start;
            }
        }

        internal override void Apply(float eased)
        {
            _setter(_start + (_end - _start) * eased);
        }
    }

    /// <summary>
    /// Only registering and stepping tweens exist here; DOTween's static class also has Init, Kill
    /// and timeScale.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();

        // Subscribed again on each new tween, so an engine reset that drops handlers cannot stop the tweens.
        internal static void Add(Tween tween)
        {
            Engine.Updated -= Update;
            Engine.Updated += Update;
            Tweens.Add(tween);
        }

        private static void Update()
        {
            // Every tween steps by the scaled Time.deltaTime, while DOTween can also run a tween
            // on unscaled time through SetUpdate(true), which has no counterpart here.
            var deltaTime = Time.deltaTime;
            foreach (var tween in Tweens.ToArray())
            {
                if (tween.killed)
                {
                    continue;
                }

                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    // Like DOTween's safe mode: a failing tween is killed, the others go on.
                    tween.killed = true;
                    Debug.LogException(e);
                }
            }
            Tweens.RemoveAll(tween => tween.killed);
        }
    }
}
