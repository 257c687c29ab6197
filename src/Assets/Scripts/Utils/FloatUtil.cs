/*
 * Rounds floats to five decimal places, and applies that rounding to both operands and to the
 * result of each basic arithmetic operation so that expression values compare consistently.
 */
using System;

namespace Assets.Scripts.Utils
{
    public static class FloatUtil
    {

        private const float SafeFloatMultiplier = 100f;
        private const int FloatingPointRoundingDigits = 5;

        public static float GetSafeFloat(float value)
        {
            // Rounding is done in double and cast back to float.
            return (float) Math.Round(value, FloatingPointRoundingDigits);
        }

        public static float SafeFloatSubtraction(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) - GetSafeFloat(b));
        }

        public static float SafeFloatAddition(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) + GetSafeFloat(b));
        }

        public static float SafeFloatDivision(float a, float b)
        {
            // Operands below 0.000005 in magnitude round to zero first, so b = 0.000001 divides by
            // zero and yields infinity or NaN.
            return GetSafeFloat(GetSafeFloat(a) / GetSafeFloat(b));
        }

        public static float SafeFloatMultiplication(float a, float b)
        {
            return GetSafeFloat(GetSafeFloat(a) * GetSafeFloat(b));
        }

        public static bool IsInifintyOrNaN(this float num)
        {
            return float.IsInfinity(num) || float.IsNaN(num);
        }
    }
}
