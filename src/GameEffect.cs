/*
 * Maps tile, booster, egg and chest types to effect object pools filled in through Odin's
 * serializer, and hands out the single combo, coin and top-line effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.Serialization;
using Sirenix.OdinInspector;
using Game.Core;

public class GameEffect : SerializedMonoBehaviour
{
    [OdinSerialize] Dictionary<TileType, ObjectPool> _colorEffects;
    [OdinSerialize] Dictionary<BoosterType, ObjectPool> _boostersEffects;
    [OdinSerialize] Dictionary<EggType, ObjectPool> _eggEffects;
    [OdinSerialize] Dictionary<ChestType, ObjectPool> _chestEffects;

    [SerializeField] ObjectPool _comboEffect;
    [SerializeField] ParticleSystem _topLineEffect;
    [SerializeField] ObjectPool _coinsRightEffect;
    [SerializeField] ObjectPool _coinsLeftEffect;

    public ObjectPool GetEffect(TileType type)
    {
        if (_colorEffects.ContainsKey(type))
        {
            return _colorEffects[type];
        }

        // Unmapped tile types fall back to the Purple pool; if Purple is missing too, the indexer
        // throws KeyNotFoundException.
        return _colorEffects[TileType.Purple];
    }

    public ObjectPool GetEffect(BoosterType type)
    {
        if (_boostersEffects.ContainsKey(type))
        {
            return _boostersEffects[type];
        }

        // Unmapped booster types fall back to the Bomb pool, with the same throw if Bomb is
        // missing.
        return _boostersEffects[BoosterType.Bomb];
    }

    public ObjectPool GetEffect(ChestType type)
    {
        if (_chestEffects.ContainsKey(type))
            return _chestEffects[type];

        // Chest and egg lookups return null instead, so callers must check the result.
        return null;
    }

    public ObjectPool GetEffect(EggType type)
    {
        if (_eggEffects.ContainsKey(type))
            return _eggEffects[type];

        return null;
    }

    public ObjectPool GetComboEffect()
    {
        return _comboEffect;
    }

    public ObjectPool GetCoinsToRightEffect()
    {
        return _coinsRightEffect;
    }

    public ObjectPool GetCoinsToLeftEffect()
    {
        return _coinsLeftEffect;
    }

    public ParticleSystem GetTopLineEffect()
    {
        return _topLineEffect;
    }
}
