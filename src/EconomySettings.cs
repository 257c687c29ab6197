/*
 * Tunable asset values for the coin formulas: the per-tile coins and the A1, A2 and A3
 * coefficients.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Economy", menuName = "Create/Economy", order = 4)]
public class EconomySettings : ScriptableObject
{
    public int CoinsPerTile = 5;

    public float A1 = 0.1f;

    public float A2 = 150f;

    public float A3 = 1.1f;
}
