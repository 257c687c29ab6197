/*
 * Asset for one depth band, StartDepth through EndDepth inclusive as Loader.GetDepth matches them,
 * listing its tile colors and the spawn entries and chances for eggs, chests and boosters.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Depth", menuName = "Create/Depth", order = 2)]
public class Depth : ScriptableObject
{
    public int StartDepth;
    public int EndDepth;
    public List<TileType> Colors;

    [Header("Chance Each Egg and Type Available")]
    public List<EggSuccsess> Eggs;

    [Header("Chance Each Chest and Type Available")]
    public List<ChestSuccsess> Chests;

    [Header("Chance Each Booster and Type Available")]
    public List<Boosters> Booster;

    public float EggChance = 10;
    public float ChestChance = 10;
    public float BoosterChance = 10;
}
