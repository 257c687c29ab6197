/*
 * Wraps a named delegate over a list of child IValue nodes so a custom function can sit in the
 * same expression tree as the arithmetic operations. Reading Value evaluates every child first and
 * passes their results to the delegate. ToString prints the call form.
 */
using System;
using System.Linq;

namespace Assets.Scripts.Utils
{
    public class CustomFunction : IValue
    {
        private Func<float[], float> m_Delegate;
        private string m_Name;
        private IValue[] m_Params;


        public CustomFunction(string aName, Func<float[], float> aDelegate,  params IValue[] aValues)
        {
            this.m_Delegate = aDelegate;
            this.m_Params = aValues;
            this.m_Name = aName;
        }

        public float Value
        {
            get
            {

                // Null only when null is passed explicitly; calling with no values gives an empty
                // array, which prints as name(  ).
                if (m_Params == null)
                {
                    return m_Delegate(null);
                }

                return m_Delegate((m_Params.Select(p => p.Value).ToArray()));
            }
        }

        public override string ToString()
        {

            if (m_Params == null)
            {
                return m_Name;
            }

            return m_Name + "( " + string.Join(", ", m_Params.Select(v => v.ToString()).ToArray()) + " )";
        }
    }
}
