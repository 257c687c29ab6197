/*
 * Adds all child values with rounding at each step. Nested sums are merged into one flat list at
 * construction, so the whole sum prints as one parenthesised group.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class OperationSum : IValue
    {

        private IValue[] m_Values;

        public OperationSum(params IValue[] aValues)
        {
            var newValues = new List<IValue>(aValues.Length);
            foreach(IValue value in aValues) {
                OperationSum operationSum = value as OperationSum;
                if (operationSum == null) {
                    newValues.Add(value);
                } else {
                    // The nested sum was itself flattened when it was built, so copying its array
                    // keeps the list flat at any depth. Sum(Sum(a, b), c) holds a, b, c and prints
                    // ( a + b + c ).
                    newValues.AddRange(operationSum.m_Values);
                }
            }
            this.m_Values = newValues.ToArray();
        }

        public float Value
        {
            get
            {
                float sum = 0;

                foreach (IValue value in m_Values)
                {
                    sum = FloatUtil.SafeFloatAddition(sum, value.Value);
                }

                return sum;
            }
        }

        public override string ToString()
        {
            return "( " + (string.Join(" + ", m_Values.Select(v => v.ToString()).ToArray())) + " )";
        }
    }
}
