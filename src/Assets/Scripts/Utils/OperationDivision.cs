/*
 * Divides the first child value by each following one in turn, rounding at every step.
 */
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class OperationDivision : IValue
    {

        private IValue[] m_Values;

        public OperationDivision(IValue[] aValues)
        {
            this.m_Values = aValues;
        }

        public float Value
        {
            get
            {
                // Needs at least one element, and a single element is returned without rounding.
                // For 12, 3, 2 the loop gives 12/3 = 4, then 4/2 = 2.
                float final = m_Values[0].Value;

                for (int i = 1; i < m_Values.Length; i++)
                {
                    final = FloatUtil.SafeFloatDivision(final, m_Values[i].Value);
                }

                return final;
            }
        }

        public override string ToString()
        {
            return "( " + (string.Join(" / ", m_Values.Select(v => v.ToString()).ToArray())) + " )";
        }
    }
}
