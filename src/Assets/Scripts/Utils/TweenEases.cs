namespace Assets.Scripts.Utils
{
    public static class TweenEases
    {
        public enum EaseType
        {
            linear
        }

        /// <summary>
        /// Maps the elapsed part of a tween, 0..1, to the part of the way covered.
        /// </summary>
        public static float Ease(EaseType type, float t)
        {
            return t;
        }
    }
}
