/*
 * Raises one child value to the power of another through Mathf.Pow, without rounding. For example,
 * 2 and 3 give 8 and print as ( 2^3 ). A negative base with a fractional power gives NaN.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class OperationPower : IValue
    {

        private IValue m_Power;
        private IValue m_Value;

        public OperationPower(IValue aValue, IValue aPower)
        {
            this.m_Value = aValue;
            this.m_Power = aPower;
        }

        public float Value
        {
            get
            {
                return Mathf.Pow(m_Value.Value, m_Power.Value);
            }
        }

        public override string ToString()
        {
            return "( " + m_Value + "^" + m_Power + " )";
        }
    }
}
