/*
 * Plain per-run statistics container. AddEgg counts eggs by type, so after two calls with one type
 * its entry is 2, and types never added have no entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public Dictionary<EggType, int> EggsCollected = new Dictionary<EggType, int>();
    public int MovesPlayed;
    public int OutOfMovesBought;
    public int OverLineBought;
    public int CoinsCollected;
    public int Depth;
    public int ChestCollected;

    public void AddEgg(EggType type)
    {
        if (EggsCollected.ContainsKey(type))
        {
            var currentEggCount = EggsCollected[type];
            EggsCollected[type] = ++currentEggCount;
        }
        else
        {
            EggsCollected.Add(type, 1);
        }
    }
}
