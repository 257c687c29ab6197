// Stand-in for TextMesh Pro: TMP_Text and TextMeshPro holding their text without drawing.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
