/*
 * Records one tile interaction as immutable type, column and time fields, set only by the
 * constructor and serialized by Newtonsoft.Json through their JsonProperty attributes.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Scripts
{
    [JsonObject]
    public class TileInteraction
    {
        [JsonProperty]
        public readonly TileInteractionType Type;
        [JsonProperty]
        public readonly int Column;
        [JsonProperty]
        public readonly float Time;

        public TileInteraction(TileInteractionType type, int column, float time)
        {
            Type = type;
            Column = column;
            Time = time;
        }

        public override string ToString()
        {
            // Time is omitted, so interactions differing only in time print alike.
            return $"{nameof(Type)}: {Type}, {nameof(Column)}: {Column}";
        }
    }
}
