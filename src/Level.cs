/*
 * Asset for one level, loaded from Resources by Id; LevelSystem reads Id and uses Xp as the points
 * needed to advance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "Create/Level", order = 1)]
public class Level : ScriptableObject
{
    public int Id;
    public int Move;
    public int StartRows;
    public int MinRows = 3;
    public int PushRowXmoves = 5;
    public int HeadStart = 5;

    public int CoinsReward;
    public int Xp;
}
