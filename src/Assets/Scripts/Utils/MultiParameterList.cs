/*
 * Groups IValue nodes as a comma-separated list. Parameters exposes the stored array itself, and
 * Value is the first element's value.
 */
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class MultiParameterList : IValue
    {
        private IValue[] m_Values;

        public MultiParameterList(params IValue[] aValues)
        {
            m_Values = aValues;
        }

        public IValue[] Parameters { get { return m_Values; } }

        public float Value
        {
            // Select is lazy, so only the first element is evaluated; an empty list gives 0.
            get { return m_Values.Select(v => v.Value).FirstOrDefault(); }
        }

        public override string ToString()
        {
            return string.Join(", ", m_Values.Select(v => v.ToString()).ToArray());
        }

 

    }
}
