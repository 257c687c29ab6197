/*
 * Holds string constants that identify placements, each value matching its own constant name.
 */
using UnityEngine;

public class PlacementID
{
    public const string FreeRobot = "FreeRobot";
    public const string BoosterFireRate = "BoosterFireRate";
    public const string OfflineEarnings = "OfflineEarnings";
    public const string Merge = "Merge";
}
