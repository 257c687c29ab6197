/*
 * Pure coin formulas: a linear depth multiplier, per-tile match earnings that grow geometrically,
 * a depth bonus and combo multipliers.
 */
using UnityEngine;
public static class Economy
{
    public static float DepthMultiplier(int depthCurrent, float a1 = 0.1f)
    {
        return 1 + a1 * depthCurrent;
    }

    public static int MatchCoinEarning(int tiles, float depthMulti, float coinsPerTile = 3, float a3 = 1.1f)
    {
        // Tiles are capped at 10; below 4 the exponent turns negative and shrinks the per-tile
        // rate.
        if (tiles > 10) tiles = 10;

        coinsPerTile *= Mathf.Pow(a3, tiles - 4);
        // Example: 6 tiles at multiplier 1.5 gives 3 × 1.1² = 3.63 per tile, 21.78 rounded to 22,
        // then 33.
        return (int)(depthMulti * Mathf.Round(tiles * coinsPerTile));
    }

    public static int CoinsDepth(float depthMulti, float a2 = 150)
    {
        return ((int)(depthMulti * a2));
    }

    public static float ComboMultiplier(int combo)
    {
        if (combo == 0)
        {
            return 1;
        }
        else if (combo == 1)
        {
            return 0.5f;
        }
        else if (combo == 2)
        {
            return 0.4f;
        }
        else if (combo == 3)
        {
            return 0.3f;
        }
        else if (combo == 4)
        {
            return 0.3f;
        }
        else if (combo == 5)
        {
            return 0.3f;
        }
        else if (combo == 6)
        {
            return 0.3f;
        }

        // Combos of 7 or more, and negative values, fall through to 0.2.
        return 0.2f;
    }
}
