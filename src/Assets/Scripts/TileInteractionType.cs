/*
 * Marks whether a tile was just picked up or dropped.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public enum TileInteractionType
    {
        PickedUp,
        Dropped
    }
}
