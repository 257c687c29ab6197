using System;
using System.Collections.Generic;
using Assets._3rd_Party.MideRel.Utils.Strategy_Picker;

namespace Assets._3rd_Party.MideRel.Utils.Strategy_Picker
{
    /// <summary>
    /// Base generic StrategyPicker.
    /// </summary>
    /// <typeparam name="TStrategyKey">Object type by which to handle strategies</typeparam>
    /// <typeparam name="TStrategy">Result type</typeparam>
    public abstract class BaseStrategyPicker<TStrategyKey, TStrategy>
        where TStrategy : IBaseStrategy<TStrategyKey>
    {
        /// <summary>
        /// Add a new strategy to the picker.
        /// </summary>
        /// <param name="strategyToAdd">Strategy to add</param>
        protected void AddStrategy(TStrategy strategyToAdd)
        {
            if ( strategyToAdd == null )
                throw new NullReferenceException("Attempted to add null strategy.");

            // Each key maps to exactly one strategy, and registering a second one for the same key
            // throws.
            if ( _strategies.ContainsKey(strategyToAdd.HandledType) )
                throw new Exception("Can't add more than one strategy that handles the same key.");

            // A null HandledType makes Dictionary.Add throw ArgumentNullException.
            _strategies.Add(strategyToAdd.HandledType, strategyToAdd);
        }

        /// <summary>
        /// Get a strategy by its key value.
        /// </summary>
        /// <param name="key">Key to get strategy by.</param>
        /// <returns>Registered strategy or exception if none is registered under given key</returns>
        protected virtual TStrategy GetStrategyByKey(TStrategyKey key)
        {
            TStrategy value;
            // A missing key throws rather than returning default, so callers never receive a null
            // strategy.
            if ( !_strategies.TryGetValue(key, out value) )
                throw new Exception($"Attempted to get strategy '{key}', but it isn't registered in strategy picker.");

            return value;
        }

        private readonly Dictionary<TStrategyKey, TStrategy> _strategies = new Dictionary<TStrategyKey, TStrategy>();
    }
}
