// Stand-in for the Unity engine: Random (xorshift128, seeded by InitState or from the clock at start).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only InitState, value and two Range overloads are here; Unity's Random also has state,
    /// insideUnitSphere, onUnitSphere, insideUnitCircle and rotation.
    /// </summary>
    public static class Random
    {
        private static uint _s0, _s1, _s2, _s3;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            _s0 = (uint)seed;
            _s1 = _s0 * 1812433253u + 1;
            _s2 = _s1 * 1812433253u + 1;
            _s3 = _s2 * 1812433253u + 1;
        }

        private static uint Next()
        {
            var t = _s0 ^ (_s0 << 11);
            _s0 = _s1;
            _s1 = _s2;
            _s2 = _s3;
            _s3 = _s3 ^ (_s3 >> 19) ^ t ^ (t >> 8);
            return _s3;
        }

        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            return maxExclusive > minInclusive
                ? minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive))
                : minInclusive - (int)(Next() % (uint)(minInclusive - maxExclusive));
        }
    }
}
