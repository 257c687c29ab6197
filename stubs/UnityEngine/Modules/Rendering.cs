// Stand-in for the Unity engine: renderers and sprites (state only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds =>
            sprite == null ? base.bounds : Geometry.WorldBounds(transform, sprite.bounds.center, sprite.bounds.size);
    }

    // A sprite made with no arguments is 100 x 100 pixels at 100 pixels a unit: one unit square.
    public class Sprite : Object
    {
        public Sprite()
        {
            rect = new Rect(0, 0, 100, 100);
            pivot = new Vector2(50, 50);
            pixelsPerUnit = 100;
        }

        public Rect rect { get; }
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width, rect.height, 0) / pixelsPerUnit;
                var center = (new Vector3(rect.width * 0.5f, rect.height * 0.5f, 0) - (Vector3)pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
