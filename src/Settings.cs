using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide tuning, loaded from Resources as "Settings". EnergyPerSeconds is the seconds it takes
/// to regain one energy.
/// </summary>
[CreateAssetMenu(fileName = "Settings", menuName = "Create/Settings", order = 3)]
public class Settings : ScriptableObject
{
    public int StartEnergy;
    public int EnergyPerSeconds;
    public int MaxEnergy;
    public int StartGameCoins;

    [Header("Tiles popped in one turn for each praise text")]
    public int TilesPoppedForNice;
    public int TilesPoppedForAmazing;
    public int TilesPoppedForWonderful;

    /// <summary>
    /// Price of each continue after running out of moves; the last price repeats.
    /// </summary>
    public List<int> CoinsToContinue = new List<int>();
    public List<ChestCoins> ChestEconomy = new List<ChestCoins>();

    public int IncubatorMinCoins;
    public int IncubatorMinMinutes;
    /// <summary>
    /// Reaching a level up to and including this one refills the energy.
    /// </summary>
    public int FillEnergyUntilLevel;
    /// <summary>
    /// Price of removing lines over the line; each removal in a game multiplies it by one more.
    /// </summary>
    public int RemoveLineCost;
    /// <summary>
    /// Number of different stickers the collection holds.
    /// </summary>
    public int MaxCollection;
}
