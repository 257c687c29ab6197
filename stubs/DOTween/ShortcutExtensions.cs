// Stand-in for DOTween: the shortcut tweens src calls on transforms, sprites and UI images.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's move shortcuts also take an optional snapping flag, which none of this stub's
        /// move overloads accept.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, value => target.position = value, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.position.y, value =>
            {
                var position = target.position;
                position.y = value;
                target.position = position;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, value => target.localPosition = value, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.localPosition.x, value =>
            {
                var position = target.localPosition;
                position.x = value;
                target.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.localPosition.y, value =>
            {
                var position = target.localPosition;
                position.y = value;
                target.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, value => target.localScale = value, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.color.a, value =>
            {
                var color = target.color;
                color.a = value;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.color.a, value =>
            {
                var color = target.color;
                color.a = value;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.Float(target, () => target.fillAmount, value => target.fillAmount = value, Mathf.Clamp01(endValue), duration);
        }
    }
}
