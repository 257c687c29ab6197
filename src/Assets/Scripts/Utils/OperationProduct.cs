/*
 * Multiplies all child values, rounding after each step, and prints them joined by *.
 */
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class OperationProduct : IValue
    {

        private IValue[] m_Values;

        public OperationProduct(params IValue[] aValues)
        {
            this.m_Values = aValues;
        }

        public float Value
        {
            get
            {
                // Starts at 1, so an empty product is 1. For 0.5 and 4 the steps give 0.5, then 2.
                float final = 1;

                foreach (IValue value in m_Values)
                {
                    final = FloatUtil.SafeFloatMultiplication(final, value.Value);
                }

                return final;
            }
        }

        public override string ToString()
        {
            return "( " + (string.Join(" * ", m_Values.Select(v => v.ToString()).ToArray())) + " )";
        }

    }
}
