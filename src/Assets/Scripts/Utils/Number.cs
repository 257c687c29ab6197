/*
 * Leaf constant in the expression tree.
 */
namespace Assets.Scripts.Utils
{
    public class Number : IValue
    {
        private float m_Value;
        public float Value { get { return m_Value; } set { m_Value = FloatUtil.GetSafeFloat(value); } }

        public Number(float aValue)
        {
            // The constructor stores the value unrounded; only the Value setter rounds to five
            // decimals.
            this.m_Value = aValue;
        }

        public override string ToString()
        {
            return "" + m_Value;
        }

    }
}
