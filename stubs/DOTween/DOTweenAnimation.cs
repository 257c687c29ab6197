// Stand-in for DOTween Pro: DOTweenAnimation, a tween set up on a component and played by it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Scale,
            Fade
        }

        public AnimationType animationType;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool autoPlay = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        [NonSerialized] public Tween tween;

        private void Start()
        {
            if (autoPlay)
            {
                DOPlay();
            }
        }

        // Starts the animation unless it is already running.
        public void DOPlay()
        {
            // Unlike DOTween Pro, where DOPlay plays the tween already built at start, this stub
            // builds a new tween here whenever none is alive.
            if (tween != null && !tween.killed)
            {
                return;
            }

            tween = CreateTween();
            if (tween != null)
            {
                tween.delay = delay;
                tween.ease = easeType;
                tween.loops = loops;
                tween.loopType = loopType;
                tween.relative = isRelative;
            }
        }

        private Tween CreateTween()
        {
            // This stub handles only these few types, where DOTween Pro offers many more animation
            // types.
            switch (animationType)
            {
                case AnimationType.Move:
                    return transform.DOMove(endValueV3, duration);
                case AnimationType.LocalMove:
                    return transform.DOLocalMove(endValueV3, duration);
                case AnimationType.Scale:
                    return transform.DOScale(endValueV3, duration);
                case AnimationType.Fade:
                    var graphic = GetComponent<Graphic>();
                    if (graphic != null)
                    {
                        return graphic.DOFade(endValueFloat, duration);
                    }
                    var sprite = GetComponent<SpriteRenderer>();
                    return sprite != null ? sprite.DOFade(endValueFloat, duration) : null;
                default:
                    return null;
            }
        }
    }
}
