using System;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.Misc
{
    /// <summary>
    /// Base Contains pair of Enum and UnityEngine.Object for easily matching the two in a loop and adding them to dictionaries.
    /// </summary>
    /// <typeparam name="TEnum">Enum type.</typeparam>
    /// <typeparam name="TObjectType">Object type.</typeparam>
    [Serializable]
    public abstract class BaseEnumObjectItem<TEnum, TObjectType>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        [SerializeField] private TEnum _type;

        [SerializeField] private TObjectType _value;

        /// <summary>
        /// Get the enum type from this pair.
        /// </summary>
        public TEnum Type => _type;

        /// <summary>
        /// Get the value from this pair.
        /// </summary>
        public TObjectType Value => _value;
    }
}
