// Stand-in for Odin Inspector and Serializer: editor attributes (no effect at run time) and SerializedMonoBehaviour.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public enum TitleAlignments
    {
        Left
    }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left,
            bool horizontalLine = true, bool bold = true)
        {
        }
    }

    public class TableMatrixAttribute : Attribute
    {
        public string HorizontalTitle;
        public bool SquareCells;
    }

    // Odin serializes fields Unity cannot (dictionaries); the stand-in's Instantiate copies every field anyway.
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute
    {
    }
}
