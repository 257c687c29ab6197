/*
 * Flips the sign of a single child value without rounding, and prints it as ( -x ) using the
 * child's ToString.
 */
namespace Assets.Scripts.Utils
{
    public class OperationNegate : IValue
    {
        private IValue m_Value;

        public OperationNegate(IValue aValue)
        {
            this.m_Value = aValue;
        }

        public float Value
        {
            get
            {
                return -m_Value.Value;
            }
        }

        public override string ToString()
        {
            return "( -" + m_Value + " )";
        }

    }
}
